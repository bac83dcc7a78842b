// Stand-in for the iTween tweening library: RotateAdd, MoveTo, MoveAdd and MoveUpdate, run frame by
// frame, then the oncomplete message.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInExpo, easeOutExpo, linear }

	// The library's defaults: a second long, easing out, MoveUpdate smoothing over 5% of its time.
	const float DefaultTime = 1f;
	const EaseType DefaultEase = EaseType.easeOutExpo;
	const float UpdateTimePercentage = 0.05f;

	// "move" or "rotate", and "to" or "add".
	string type;
	string method;
	Hashtable args;
	bool isRunning;
	bool finished;
	float time;
	float runningTime;
	float percentage;
	EaseType easeType;
	// For "to", positions; for "add", amounts from zero, with the part applied so far.
	Vector3 from, to, applied;

	public static Hashtable Hash(params object[] args)
	{
		if (args.Length % 2 != 0)
		{
			Debug.LogError("Tween Error: Hash requires an even number of arguments!");
			return null;
		}
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i < args.Length - 1; i += 2) table.Add(args[i], args[i + 1]);
		return table;
	}

	// Rotates by "amount" (euler degrees) in the object's local space.
	public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, args, "rotate", "add"); }

	// Moves to "position" (a Vector3 or a Transform) in world space.
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", "to"); }

	// Moves by the amount in the object's local space.
	public static void MoveAdd(GameObject target, Vector3 amount, float time)
	{
		Launch(target, Hash("amount", amount, "time", time), "move", "add");
	}

	// Called every frame: moves the object part of the way to "position" now (one step of a smooth
	// damp from rest over 5% of "time"), and sends oncomplete once it is within 0.01 of it.
	public static void MoveUpdate(GameObject target, Hashtable args)
	{
		args = CleanArgs(args);
		Transform t = target.transform;
		float smoothTime = (args.Contains("time") ? (float)args["time"] : DefaultTime) * UpdateTimePercentage;
		Vector3 start = t.position;
		Vector3 end = args.Contains("position") ? PositionArg(args["position"], start) : start;
		float x = 2f / Mathf.Max(0.0001f, smoothTime) * Time.deltaTime;
		float left = (1f + x) / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
		t.position = end + (start - end) * left;
		if (Vector3.Distance(t.position, end) < 0.01f) SendComplete(target, args);
	}

	static void Launch(GameObject target, Hashtable args, string type, string method)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.type = type;
		tween.method = method;
		tween.args = CleanArgs(args);
	}

	// As the library does: keys in lower case, ints and doubles made floats.
	static Hashtable CleanArgs(Hashtable args)
	{
		Hashtable clean = new Hashtable(args.Count);
		foreach (DictionaryEntry entry in args)
		{
			object value = entry.Value;
			if (value is int || value is double) value = Convert.ToSingle(value);
			clean[entry.Key.ToString().ToLowerInvariant()] = value;
		}
		return clean;
	}

	static Vector3 PositionArg(object value, Vector3 otherwise)
	{
		if (value is Transform) return ((Transform)value).position;
		if (value is Vector3) return (Vector3)value;
		return otherwise;
	}

	// As the library does: the step at the current percentage is applied before time moves on, and
	// the tween completes on the frame after it reaches the end.
	void Update()
	{
		if (finished || args == null) return;
		if (!isRunning) TweenStart();
		if (finished) return;
		if (percentage < 1f)
		{
			Apply();
			runningTime += Time.deltaTime;
			percentage = time > 0f ? runningTime / time : 1f;
		}
		else
		{
			percentage = 1f;
			Apply();
			Stop(this);
			SendComplete(gameObject, args);
		}
	}

	void TweenStart()
	{
		ConflictCheck();
		if (finished) return;
		if (method == "to")
		{
			from = transform.position;
			to = args.Contains("position") ? PositionArg(args["position"], from) : from;
		}
		else
		{
			from = Vector3.zero;
			to = args.Contains("amount") ? (Vector3)args["amount"] : Vector3.zero;
		}
		applied = from;
		time = args.Contains("time") ? (float)args["time"] : DefaultTime;
		if (args.Contains("speed")) time = Vector3.Distance(from, to) / (float)args["speed"];
		easeType = DefaultEase;
		object ease = args["easetype"];
		if (ease is EaseType) easeType = (EaseType)ease;
		else if (ease is string && !Enum.TryParse((string)ease, true, out easeType)) easeType = DefaultEase;
		isRunning = true;
	}

	// A new tween of the same kind on the object replaces the running one, unless it is the same
	// tween again: then the running one stays and the new one goes.
	void ConflictCheck()
	{
		foreach (iTween other in GetComponents<iTween>())
		{
			if (other == this || !other.isRunning || other.finished || other.type != type || other.method != method) continue;
			if (SameArgs(other.args, args))
			{
				Stop(this);
				return;
			}
			Stop(other);
		}
	}

	static bool SameArgs(Hashtable a, Hashtable b)
	{
		if (a.Count != b.Count) return false;
		foreach (DictionaryEntry entry in b)
		{
			if (!a.Contains(entry.Key)) return false;
			if ((string)entry.Key != "id" && !Equals(a[entry.Key], entry.Value)) return false;
		}
		return true;
	}

	static void Stop(iTween tween)
	{
		tween.finished = true;
		Destroy(tween);
	}

	void Apply()
	{
		Vector3 value = from + (to - from) * Ease(easeType, percentage);
		if (method == "to")
		{
			transform.position = value;
			if (args.Contains("orienttopath") && (bool)args["orienttopath"] && value != to) transform.LookAt(to);
		}
		else if (type == "rotate") transform.Rotate(value - applied);
		else transform.Translate(value - applied);
		applied = value;
	}

	static float Ease(EaseType ease, float p)
	{
		if (p >= 1f) return 1f;
		float q = 1f - p;
		switch (ease)
		{
			case EaseType.easeInQuad: return p * p;
			case EaseType.easeOutQuad: return 1f - q * q;
			case EaseType.easeInOutQuad: return p < 0.5f ? 2f * p * p : 1f - 2f * q * q;
			case EaseType.easeInCubic: return p * p * p;
			case EaseType.easeOutCubic: return 1f - q * q * q;
			case EaseType.easeInOutCubic: return p < 0.5f ? 4f * p * p * p : 1f - 4f * q * q * q;
			case EaseType.easeInExpo: return Mathf.Pow(2f, 10f * (p - 1f));
			case EaseType.easeOutExpo: return 1f - Mathf.Pow(2f, -10f * p);
			default: return p;
		}
	}

	// The oncomplete message, with oncompleteparams if given, to oncompletetarget or the moved object.
	static void SendComplete(GameObject moved, Hashtable args)
	{
		if (!args.Contains("oncomplete")) return;
		string message = args["oncomplete"] as string;
		if (message == null)
		{
			Debug.LogError("iTween Error: Callback method references must be passed as a String!");
			return;
		}
		GameObject target = args.Contains("oncompletetarget") ? args["oncompletetarget"] as GameObject : moved;
		if (target == null) return;
		if (args.Contains("oncompleteparams")) target.SendMessage(message, args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
		else target.SendMessage(message, SendMessageOptions.DontRequireReceiver);
	}
}
