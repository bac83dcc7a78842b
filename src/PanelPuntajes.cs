/*
 * Fills the score panel from one of two sources. One is the Google leaderboard through
 * Social.LoadScores; the other is a web service fetched with WWW, whose text reply is parsed into
 * rank, name and score. Both paths clear three shared labels and add one line per entry to each
 * through AdicionarListasPuntajes. Start uses the web source when no user is authenticated, and
 * RefreshScores picks the source by authentication. GuardarPuntaje posts a score and must be
 * started as a coroutine by its caller.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections;
using System.Collections.Generic;

using  GooglePlayGames;

public class PanelPuntajes :  MonoBehaviour {
	

	public MenuOpciones menuOpciones;
	
	Vector2 offset;
	
	public VentanaAlerta ventanaAlerta;
	
	public Vector2 scrollPosition = Vector2.zero;
	
	/// <summary>
	/// Integer division runs before the float conversion: a 1081-pixel-wide screen gives 270.
	/// </summary>
	public float anchoBotonInicio = Screen.width/4;
	
	List<string[]> puntajes = new List<string[]>();
	
	/// <summary>
	/// Names are cut to this limit only in portrait; see RecortarNombre.
	/// </summary>
	int maximoNombre = 16 ;


	bool panelIniciado;

	/// <summary>
	/// Static, so shared by every instance; only the points id is loaded below.
	/// </summary>
	public static string leadearboardPuntos = "YOUR_LEADERBOARD_ID_POINTS";

	public static string leadearboardMuros = "YOUR_LEADERBOARD_ID_WALLS";
	
	public UILabel[] labelPosicionJugador;
	
	public UILabel[] labelNombre;
	
	public UILabel[] labelMuros;

	public GameObject[] botonGloblal;

	public GameObject[] botonGoogle;

	public GameObject [] botonVerGoogle;

	public UIScrollView[] uiScrollView;
	
	void Awake()
	{
		
	
		
	}
	
	void Start () {

		 menuOpciones = GetComponent< MenuOpciones>();
		
		// When already authenticated, nothing is fetched here; scores then come through
		// RefreshScores or ClicGoogle.
		if(!Social.localUser.authenticated)
		{
			StartCoroutine( TraerPuntajesServidorRaldeDor());
		}
	

		if(!menuOpciones.usarGooglePlay)
		{

			botonVerGoogle[(int)MenuOpciones.tipoPanel].SetActive(false);
		}
		
	}


	public void RefreshScores()
	{
		if(Social.localUser.authenticated)
		{
			TraerPuntajesServidor(MenuOpciones.Servidor.Google);
		}
		else
		{
			TraerPuntajesServidor (MenuOpciones.Servidor.Raldedor);
		}

	}

	public void OnConnected()
	{
		print ("se conecto ,  =>  LoadLeaderboards    ");

	}

	
	void OnEnable()
	{
		scrollPosition.y = 0;
		
	}
	
	void OnDisable()
	{
	
	}
	
	public void Init(){

		// Runs once; later calls return at once, so scrollPosition is not reset by them.
		if (panelIniciado)
		    return;
		scrollPosition.y = 0;
		
		if( menuOpciones.ConectadoGooglePlus())
		{
		
			
		}

		panelIniciado = true;
	}
	
	public void ClicRaldeDor()
	{
		print ("puntajes de raldedor ");
	
	}

	public void ClicGoogle()
	{
		print ("puntajes de google  ");

		

		// Without authentication no request is made and an alert with only a Cancel button asks
		// the user to log in.
		if (Social.localUser.authenticated) {
			
			TraerPuntajesServidor(MenuOpciones.Servidor.Google);
		} else {
			
			
			
			ventanaAlerta.Init ("Google Game Services","You have to login with google \n to view the leaderboard",false,gameObject,null,"Cancel");
		}
		
	}

	public void VerPuntajesGoogle()
	{
		// Opens the platform's own leaderboard screen instead of filling the labels.
		if(menuOpciones.usarGooglePlay && (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer))
			Social.ShowLeaderboardUI();


		
	}



	
	#region puntajes
	void CargoLeaderboardScores(IScore[] _puntajes)
	{
		// Clears the stored list and the three labels first, so an empty result leaves the board
		// blank.
		puntajes.Clear();
		
		print ("LLegaron los puntajes de google ");
		
		labelPosicionJugador[(int)MenuOpciones.tipoPanel].text = string.Empty;
		
		labelNombre[(int)MenuOpciones.tipoPanel].text = string.Empty;
		
		labelMuros[(int)MenuOpciones.tipoPanel].text = string.Empty;
		
		foreach (IScore puntajeActual in _puntajes) {
			
			string[] nuevoPuntaje = new string[3];
			
			nuevoPuntaje[0] = puntajeActual.rank.ToString();
			
			// The name column shows userID, shortened in portrait.
			nuevoPuntaje[1] = RecortarNombre(puntajeActual.userID);
			
			nuevoPuntaje[2] = puntajeActual.value.ToString();
			
			puntajes.Add(nuevoPuntaje);
			
			
			
			AdicionarListasPuntajes(nuevoPuntaje[0],nuevoPuntaje[1],nuevoPuntaje[2]);
			
		}
		
		
		
	}
	
	
	/// <summary>
	/// In portrait, a 20-character name exceeds 16 and becomes Substring(0, 15), its first 15
	/// characters; shorter names and landscape are left as they are.
	/// </summary>
	string RecortarNombre(string nombre)
	{
		if(Screen.orientation == ScreenOrientation.Portrait)
			if(nombre.Length >  maximoNombre)
			nombre = nombre.Substring(0,maximoNombre-1);
		
		return nombre;
	}


	public void TraerPuntajesServidor(MenuOpciones.Servidor servidor)
	{
		puntajes.Clear();
	 // Google loads the points board asynchronously; results arrive in CargoLeaderboardScores.
	 if (servidor == MenuOpciones.Servidor.Google) {
			Social.LoadScores (leadearboardPuntos,CargoLeaderboardScores);
			


		}

		// The web path runs only while menuOpciones is enabled; any other server value fetches
		// nothing.
		if (servidor == MenuOpciones.Servidor.Raldedor && menuOpciones.enabled)

			{
						StartCoroutine( TraerPuntajesServidorRaldeDor());
			}

		
	}
	
	
	
	
	#region Puntajes Raldedor



	IEnumerator TraerPuntajesServidorRaldeDor()
	{

	


		// Posts one fixed form field; on a WWW error the message is printed and the labels keep
		// their old text.
		WWWForm form = new WWWForm();
		form.AddField("Prueba", 1 );
        	

		WWW consultaSQL = new WWW("http://scores.example/nokabe/TablaPuntajes.php",form);
		
		
		yield return consultaSQL;
		
		if(consultaSQL.error != null)
		{
			print (consultaSQL.error);
		}
		else//Show result
		{
			
			
			puntajes.Clear();
			
			
			// Entries are separated by '&' and each is "name:score". For example, "p1:12&p2:9&"
			// gives ranks 1 and 2, and its empty last piece is skipped.
			string [] datos = consultaSQL.text.Split('&');
			
			
			int puesto = 1;
			
			labelPosicionJugador[(int)MenuOpciones.tipoPanel].text = string.Empty;
			
			labelNombre[(int)MenuOpciones.tipoPanel].text = string.Empty;
			
			labelMuros[(int)MenuOpciones.tipoPanel].text = string.Empty;
			
			foreach(string puntos in datos)
			{
				
				if(puntos != string.Empty)
				{
					string[] nombreYpuntos = puntos.Split(':');
					
					string[] nuevoPuntaje = new string[3];
					
					
					// Rank follows the order of the reply, not the score values.
					nuevoPuntaje[0] = puesto.ToString();
					
					nuevoPuntaje[1] = nombreYpuntos[0];
					
					nuevoPuntaje[2] = nombreYpuntos[1];
					
					// An entry whose name is empty or a single space is hidden but still uses up a
					// rank, so the next shown row skips that number.
					if (nombreYpuntos[0] != string.Empty && nombreYpuntos[0] != " ") {
						AdicionarListasPuntajes(puesto.ToString(),nombreYpuntos[0],nombreYpuntos[1]);
					}
					
					puesto++;
				}
			}
			
		}
	}

	
	void AdicionarListasPuntajes(string pos,string nombre, string muros)
	{
		// Each value is prefixed with a newline, so the three columns stay aligned row by row,
		// with a blank first line.
		labelPosicionJugador[(int)MenuOpciones.tipoPanel].text = labelPosicionJugador[(int)MenuOpciones.tipoPanel].text + "\n" + pos;
		
		labelNombre[(int)MenuOpciones.tipoPanel].text = labelNombre[(int)MenuOpciones.tipoPanel].text + "\n" + nombre;
		
		labelMuros[(int)MenuOpciones.tipoPanel].text = labelMuros[(int)MenuOpciones.tipoPanel].text + "\n" + muros;

		// The scroll view is refreshed after every row, so n entries reset its position n times.
		uiScrollView[(int)MenuOpciones.tipoPanel].UpdateScrollbars(true);

		uiScrollView[(int)MenuOpciones.tipoPanel].ResetPosition();
		
		
	}

	/// <summary>
	/// Sends nickname and muros as form fields and ends once the request finishes; the reply is not
	/// read here.
	/// </summary>
	public IEnumerator GuardarPuntaje(string nickname, int muros)
	{
		WWWForm form = new WWWForm();
		form.AddField("nickname", nickname );
		form.AddField("puntaje", muros );
	


		yield return new WWW("http://scores.example/nokabe/GuardarPuntajeNokabe.php",form);
		
		yield return null;
	}

	#endregion

	#endregion
}
