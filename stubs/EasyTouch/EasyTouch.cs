// Stand-in for the EasyTouch plug-in: the touch events and their Gesture, raised for one finger from
// the touches the host feeds in.
using System;
using UnityEngine;

public static class EasyTouch
{
	public delegate void SimpleTapHandler(Gesture gesture);
	public delegate void TouchStartHandler(Gesture gesture);
	public delegate void TouchDownHandler(Gesture gesture);
	public delegate void TouchUpHandler(Gesture gesture);
	public delegate void DragStartHandler(Gesture gesture);
	public delegate void DragHandler(Gesture gesture);
	public delegate void DragEndHandler(Gesture gesture);

	public static event SimpleTapHandler On_SimpleTap;
	public static event TouchStartHandler On_TouchStart;
	public static event TouchDownHandler On_TouchDown;
	public static event TouchUpHandler On_TouchUp;
	public static event DragStartHandler On_DragStart;
	public static event DragHandler On_Drag;
	public static event DragEndHandler On_DragEnd;

	public enum GestureType { Tap, Drag, Swipe }
	public enum SwipeType { None, Left, Right, Up, Down }

	// How far, in pixels, a finger must move from where it went down for the touch to become a drag.
	public static float stationaryTolerance = 5f;

	// The finger on the screen, null when none is.
	static Finger finger;
	// The frame that handles the host's last touch, in which the finger raises only that touch's events.
	static int frameDelHost;

	// ---- for the host: a touch at a screen point (pixels, y upward), handled at the start of the
	// next frame as the plug-in's own Update would ----

	public static void FingerDown(Vector2 position) { Later(() => Down(position)); }
	public static void FingerMove(Vector2 position) { Later(() => Move(position)); }
	public static void FingerUp(Vector2 position) { Later(() => Up(position)); }

	static void Later(Action action) { frameDelHost = Time.frameCount + 1; EngineHost.Later(action); }

	// On_TouchDown on every frame while the finger is down, at its current position.
	static void Held(Finger held)
	{
		if (finger != held) return;
		if (frameDelHost != Time.frameCount) Raise(g => { if (On_TouchDown != null) On_TouchDown(g); });
		EngineHost.Later(() => Held(held));
	}

	static void Down(Vector2 position)
	{
		if (finger != null) Up(finger.position);
		finger = new Finger();
		finger.touchCount = 1;
		finger.tapCount = 1;
		finger.position = finger.startPosition = finger.complexStartPosition = finger.oldPosition = position;
		finger.phase = TouchPhase.Began;
		finger.gesture = GestureType.Tap;
		finger.pickedObject = Pick(position);
		Raise(g => { if (On_TouchStart != null) On_TouchStart(g); });
		Raise(g => { if (On_TouchDown != null) On_TouchDown(g); });
		Finger held = finger;
		EngineHost.Later(() => Held(held));
	}

	static void Move(Vector2 position)
	{
		if (finger == null) return;
		finger.oldPosition = finger.position;
		finger.position = position;
		finger.deltaPosition = position - finger.oldPosition;
		finger.deltaTime = Time.deltaTime;
		finger.phase = TouchPhase.Moved;
		Raise(g => { if (On_TouchDown != null) On_TouchDown(g); });
		// A touch that started on nothing is a swipe, and raises no drag.
		if (finger.gesture == GestureType.Tap && (position - finger.startPosition).magnitude > stationaryTolerance)
		{
			finger.gesture = finger.pickedObject != null ? GestureType.Drag : GestureType.Swipe;
			if (finger.gesture == GestureType.Drag) Raise(g => { if (On_DragStart != null) On_DragStart(g); });
		}
		if (finger.gesture == GestureType.Drag) Raise(g => { if (On_Drag != null) On_Drag(g); });
	}

	static void Up(Vector2 position)
	{
		if (finger == null) return;
		if (position != finger.position) Move(position);
		finger.phase = TouchPhase.Ended;
		finger.deltaPosition = Vector2.zero;
		Raise(g => { if (On_TouchUp != null) On_TouchUp(g); });
		if (finger.gesture == GestureType.Drag) Raise(g => { if (On_DragEnd != null) On_DragEnd(g); });
		else if (finger.gesture == GestureType.Tap) Raise(g => { if (On_SimpleTap != null) On_SimpleTap(g); });
		finger = null;
	}

	// A handler's exception is printed and the touch goes on, as an exception in the plug-in's
	// Update would be.
	static void Raise(Action<Gesture> raise)
	{
		Gesture gesture = new Gesture();
		gesture.position = finger.position;
		gesture.swipeVector = finger.position - finger.startPosition;
		gesture.swipe = GetSwipe(gesture.swipeVector);
		gesture.pickObject = finger.pickedObject;
		try { raise(gesture); }
		catch (Exception e) { Debug.LogException(e); }
	}

	// The larger axis of the movement decides; screen y grows upward.
	static SwipeType GetSwipe(Vector2 movement)
	{
		if (movement.x == 0f && movement.y == 0f) return SwipeType.None;
		if (Mathf.Abs(movement.y) > Mathf.Abs(movement.x)) return movement.y > 0f ? SwipeType.Up : SwipeType.Down;
		return movement.x > 0f ? SwipeType.Right : SwipeType.Left;
	}

	// The object whose active, enabled collider is nearest along the main camera's ray through the point;
	// colliders on the Ignore Raycast layer (2) are passed over, as Unity's raycasts do.
	static GameObject Pick(Vector2 screenPoint)
	{
		Camera camera = Camera.main;
		if (camera == null) return null;
		Ray ray = camera.ScreenPointToRay(screenPoint);
		GameObject nearest = null;
		float nearestDistance = Mathf.Infinity;
		foreach (Collider collider in UnityEngine.Object.FindObjectsOfType<Collider>())
		{
			if (!collider.enabled || !collider.gameObject.activeInHierarchy || collider.gameObject.layer == 2) continue;
			RaycastHit hit;
			if (collider.Raycast(ray, out hit, Mathf.Infinity) && hit.distance < nearestDistance)
			{
				nearestDistance = hit.distance;
				nearest = collider.gameObject;
			}
		}
		return nearest;
	}
}

public class Gesture
{
	public Vector2 position;
	public EasyTouch.SwipeType swipe;
	public Vector2 swipeVector;
	// The object picked where the finger went down, the same for every event of the touch.
	public GameObject pickObject;
}
