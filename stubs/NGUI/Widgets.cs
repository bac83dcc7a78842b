// Stand-in for the NGUI plug-in: the widgets the game's scripts touch, as values (text, sprite name,
// anchor offset, stretch size, input value); nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
	// The project's own addition: the English text a label had, kept for translating it again.
	public string textoIngles;
}

public class UISprite : MonoBehaviour
{
	public string spriteName = "";
}

public class UIAnchor : MonoBehaviour
{
	// Offset relative to the anchored side, as a fraction of the container's size.
	public Vector2 relativeOffset = Vector2.zero;
}

public class UIStretch : MonoBehaviour
{
	// Size relative to the container's size.
	public Vector2 relativeSize = Vector2.one;
	public bool runOnlyOnce = true;
}

public class UIInput : MonoBehaviour
{
	public string value = "";
}

public class UIScrollView : MonoBehaviour
{
	// No scroll bars are drawn, so there is nothing to bring up to date.
	public void UpdateScrollbars(bool recalculateBounds)
	{
	}

	// Nothing is laid out, so there is no content to move.
	public void ResetPosition()
	{
	}
}
