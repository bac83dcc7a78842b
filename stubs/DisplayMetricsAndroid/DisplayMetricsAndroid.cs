// Stand-in for the DisplayMetricsAndroid helper (Android's DisplayMetrics): the device's report of the
// host's screen, read from Screen.
using System;
using UnityEngine;

public static class DisplayMetricsAndroid
{
	public static int WidthPixels { get { return Screen.width; } }
	public static int HeightPixels { get { return Screen.height; } }
	public static float XDPI { get { return Dpi(); } }
	public static float YDPI { get { return Dpi(); } }

	/// <summary>A device always reports its density; a screen without one cannot be measured.</summary>
	static float Dpi()
	{
		if (Screen.dpi <= 0)
			throw new InvalidOperationException("DisplayMetricsAndroid: the screen reports no dpi");
		return Screen.dpi;
	}
}
