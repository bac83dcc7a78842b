/*
 * Keeps a screen region given as fractions of the screen size, tests touch positions against it in
 * pixels, and outlines it as a gizmo when the object is selected. Both the test and the gizmo
 * rebuild _screenStencilMask from stencilMask and the current Screen size, so the pixel rectangle
 * follows resolution changes.
 */
using UnityEngine;

public class IKStencil : MonoBehaviour 
{

	public Rect stencilMask;
	public Rect _screenStencilMask;
	
	public bool DentroDelRectangulo(Vector2 posicion)
	{
		// For stencilMask (0.1, 0.2, 0.5, 0.5) on a 1920x1080 screen, this gives (192, 216, 960,
		// 540) in pixels.
		_screenStencilMask = new Rect(stencilMask.x*Screen.width, stencilMask.y*Screen.height, stencilMask.width*Screen.width, stencilMask.height*Screen.height); 
		return _screenStencilMask.Contains(posicion);
	}
	
	static Material lineMaterial;
	
	static void CreateLineMaterial() 
	{
		// The material is created once and shared statically. HideAndDontSave keeps it out of the
		// saved scene and stops it from being unloaded.
		if (!lineMaterial) 
		{
			// Unity has a built-in shader that is useful for drawing
			// simple colored things.
			lineMaterial = new Material("Shader \"Lines/Colored Blended\" {" +
	            "SubShader { Pass { " +
				"    Blend SrcAlpha OneMinusSrcAlpha " +
				"    ZWrite Off Cull Off Fog { Mode Off } " +
				"    BindChannels {" +
				"      Bind \"vertex\", vertex Bind \"color\", color }" +
				"} } }");
			lineMaterial.hideFlags = HideFlags.HideAndDontSave;
			lineMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
		}
	}
	
	void OnDrawGizmosSelected()
	{
	
		CreateLineMaterial();
		// set the current material
		lineMaterial.SetPass( 0 );
		
		_screenStencilMask = stencilMask;

		_screenStencilMask.x *= Screen.width;
		_screenStencilMask.width *= Screen.width;

		_screenStencilMask.y *= Screen.height;
		_screenStencilMask.height *= Screen.height;

		GL.PushMatrix();	
		// LoadPixelMatrix makes vertex coordinates screen pixels, matching the scaled rectangle.
		// The four vertex pairs draw its edges as separate line segments.
		GL.LoadPixelMatrix();
		GL.Begin(GL.LINES);
		
		GL.Vertex3(_screenStencilMask.x, _screenStencilMask.y, 0);
		GL.Vertex3(_screenStencilMask.x+_screenStencilMask.width, _screenStencilMask.y, 0);
		
		GL.Vertex3(_screenStencilMask.x+_screenStencilMask.width, _screenStencilMask.y, 0);
		GL.Vertex3(_screenStencilMask.x+_screenStencilMask.width, _screenStencilMask.y+_screenStencilMask.height, 0);
		
		GL.Vertex3(_screenStencilMask.x+_screenStencilMask.width, _screenStencilMask.y+_screenStencilMask.height, 0);
		GL.Vertex3(_screenStencilMask.x, _screenStencilMask.y+_screenStencilMask.height, 0);
		
		GL.Vertex3(_screenStencilMask.x, _screenStencilMask.y+_screenStencilMask.height, 0);
		GL.Vertex3(_screenStencilMask.x, _screenStencilMask.y, 0);
		
		GL.End();
		GL.PopMatrix();
	}
}
