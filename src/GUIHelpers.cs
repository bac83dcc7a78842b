using UnityEngine;

/// <summary>
/// Rectangulos de pantalla para el menu OnGUI del Hud, ubicados segun la alineacion. El alto de
/// un boton sigue el tamaño de fuente de CorrecionFuente.
/// </summary>
public static class GUIHelpers
{
	public enum Alignement
	{
		TOPCENTER,
		CENTER
	}

	// Un boton mide tres veces el tamaño de la fuente.
	public static Rect AlignRectBtn(float width, Alignement alignment)
	{
		return AlignRect(width, CorrecionFuente.tamFuente * 3, alignment);
	}

	public static Rect AlignRect(float width, float height, Alignement alignment, float x = 0, float y = 0)
	{
		float posX = (Screen.width - width) / 2 + x;
		float posY = y;
		if(alignment == Alignement.CENTER)
		{
			posY = (Screen.height - height) / 2 + y;
		}
		return new Rect(posX, posY, width, height);
	}
}
