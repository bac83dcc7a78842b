using UnityEngine;

/// <summary>
/// Picks the orientation by screen size and scales the GUI font sizes to 1/50 of the screen height
/// in portrait or the screen width in landscape. For example, a 1920-pixel-high portrait screen
/// gives size 38.
/// </summary>
public class CorrecionFuente : MonoBehaviour {
	public static int tamFuenteLandScape;

    public static int tamFuente;
    public static bool portrait;
    public GUISkin guiJuego;
	public static   int  tamFuentePortait;
	
	/// <summary>
	/// Diagonal in inches computed from pixels/DPI; 8 inches or more counts as a tablet. Any
	/// exception is treated as a phone.
	/// </summary>
	bool IsTablet() {
		try {
			float x = DisplayMetricsAndroid.WidthPixels / DisplayMetricsAndroid.XDPI;
			float y = DisplayMetricsAndroid.HeightPixels / DisplayMetricsAndroid.YDPI;
			double screenInches = Mathf.Sqrt(Mathf.Pow(x, 2) + Mathf.Pow(y, 2));
			return screenInches >= 8;
		}
		catch {
			return false;
		}
	}
   
    void Awake() {
		
        if (IsTablet ()){
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			portrait = false;
		}else{
			Screen.orientation = ScreenOrientation.Portrait;
			portrait = true;
		}
		  tamFuentePortait = Screen.height / 50;
	      tamFuenteLandScape = Screen.width / 50;
        
        tamFuente = (portrait) ? tamFuentePortait : tamFuenteLandScape;


        guiJuego.label.fontSize = tamFuente;
        guiJuego.button.fontSize = tamFuente;

        foreach (GUIStyle customStyle in guiJuego.customStyles) {
            customStyle.fontSize = (portrait) ? tamFuentePortait : tamFuenteLandScape;
        }

        foreach( GUIText textoGUI in FindObjectsOfType<GUIText>() ) {
            textoGUI.fontSize = (portrait) ? tamFuentePortait : tamFuenteLandScape;
        }

        // The wall-counter label is drawn at twice the base font size.
        guiJuego.GetStyle("LabelNumeroMuros").fontSize = tamFuente*2;
    }
	
	/// <summary>
	/// On mobile only the portrait flag is refreshed, and font sizes stay as Awake set them. On
	/// other platforms the orientation is derived from the window shape, the label and button sizes
	/// are reapplied every frame and the other sizes when the orientation flips.
	/// </summary>
	void Update () {

		if( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer )
        {
            portrait = (Screen.orientation == ScreenOrientation.Portrait) ? true : false;
        }else{
			bool cambioOrientacion = portrait != (Screen.height > Screen.width);
			portrait = (Screen.height > Screen.width)?true:false;
			
			tamFuente = (portrait)? tamFuentePortait : tamFuenteLandScape;
			
			guiJuego.label.fontSize = tamFuente;
			guiJuego.button.fontSize = tamFuente;

			// The other sizes, and the search for GUI texts, only when the window's orientation flips.
			if (cambioOrientacion) {
				foreach (GUIStyle customStyle in guiJuego.customStyles) {
					customStyle.fontSize = tamFuente;
				}
				foreach( GUIText textoGUI in FindObjectsOfType<GUIText>() ) {
					textoGUI.fontSize = tamFuente;
				}
				guiJuego.GetStyle("LabelNumeroMuros").fontSize = tamFuente*2;
			}
        }
	}
}
