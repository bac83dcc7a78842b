/*
 * Builds the achievements list. When a user is authenticated on Android or iPhone, Init requests
 * achievement descriptions and achievement states from the Social API. The states callback
 * destroys old rows in the scroll view, then adds one NGUI row per achievement, each shifted down
 * by a running count. VerLogrosGoogle only logs achievements. Arrays are indexed by
 * MenuOpciones.tipoPanel.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

 using  GooglePlayGames;
public class PanelLogros : MonoBehaviour {

	public MenuOpciones menuOpciones;

	public GameObject[] panelLogros;

	///<summary>
	///Scroll view donde se van a añadir los logros tanto nuevos como logrados
	///</summary>
	public Transform[] scrollView;

	public 	UIScrollView[]uiScrollView;

	/// <summary>
	/// Rows added since the last load. Each row moves 0.1 further down per earlier row, so the
	/// third row sits 0.2 below the first.
	/// </summary>
	float numeroLogros;

	bool iniciado;

	public GameObject[] prefabImgLogroBloqueado;

	public GameObject[] prefabImgLogroDesbloqueado;

	public GameObject[] prefabLogro;

	public IAchievement[] listaLogros = new IAchievement[0];

	IAchievementDescription [] descripcionesLogros;

	void Start () {

		menuOpciones = GetComponent< MenuOpciones>();

		ReposicionarScrollView ();

		// The scroll view is reset before the panel is hidden.
		panelLogros [(int)MenuOpciones.tipoPanel].SetActive (false);
	}

	void OnDisable()
	{
		
	}

	void OnDestroy()
	{


	}


	public void Init()
	{
		iniciado = true;

		CargarLogros ();

	}

	/// <summary>
	/// Only the achievements callback builds rows; descriptions are only stored and logged.
	/// </summary>
	void CargarLogros()
	{

		if (Social.localUser.authenticated) {
			
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {


				
				Social.LoadAchievementDescriptions(CargarDescripcionesLogros);

				Social.LoadAchievements(CargoAchievements);
		

			}
		}
	}




	void ReposicionarScrollView()
	{

		uiScrollView[(int)MenuOpciones.tipoPanel].UpdateScrollbars(true);
		
		uiScrollView[(int)MenuOpciones.tipoPanel].ResetPosition();
	}

	void CrearLogroNGUI(string nombreLogro ,bool isUnlocked)
	{
		ReposicionarScrollView ();

		// The prefab's child 0 must be the locked image and child 1 the unlocked one, because both
		// are read by index.
		GameObject nuevoObjeto = NGUITools.AddChild (scrollView[(int)MenuOpciones.tipoPanel].gameObject, prefabLogro[(int)MenuOpciones.tipoPanel]);

		GameObject spLogroBloqueado = nuevoObjeto.transform.GetChild (0).gameObject;
		GameObject spLogroDesBloqueado = nuevoObjeto.transform.GetChild (1).gameObject;

		// Only the image that matches isUnlocked is offset, enabled and shown; the other child
		// keeps its prefab state.
		GameObject logroActualizar = (isUnlocked) ? spLogroDesBloqueado : spLogroBloqueado;

		// Untagged clones don't match prefabScrollView, so the next CargoAchievements destroys
		// them.
		logroActualizar.tag = "Untagged";
		
		nuevoObjeto.tag = "Untagged";
		
		
		// With numeroLogros at 2, both anchors move down 0.2; the count grows only after both
		// offsets have used it.
		logroActualizar.GetComponent<UIAnchor> ().relativeOffset.y -= numeroLogros * .1f; 
		
		nuevoObjeto.GetComponent<UIAnchor>().relativeOffset.y -= numeroLogros * .1f;
		
		nuevoObjeto.GetComponent<UILabel>().text = nombreLogro;
		
		numeroLogros ++;
		
		// Anchors are enabled only after the offset and label are set, so the first layout already
		// uses the new offset.
		nuevoObjeto.GetComponent<UIAnchor> ().enabled = true;
		logroActualizar.GetComponent<UIAnchor> ().enabled = true;
		
		nuevoObjeto.SetActive (true);
		logroActualizar.SetActive (true);
		
		ReposicionarScrollView ();
	}


	public  void VerLogrosGoogle()
	{
		// Needs authentication, Google Play enabled and a mobile platform; it logs id, percent,
		// completion and last report date for each achievement.
		if(Social.localUser.authenticated)
		if(menuOpciones.usarGooglePlay)
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer )
		{
			print ("Mostrar los logros en google ");
			
			Social.LoadAchievements (achievements => {
				if (achievements.Length > 0) {
					Debug.Log ("Got " + achievements.Length + " achievement instances");
					string myAchievements = "My achievements:\n";
					foreach (IAchievement achievement in achievements)
						myAchievements += "\t" + 
							achievement.id + " " +
								achievement.percentCompleted + " " +
								achievement.completed + " " +
								achievement.lastReportedDate + "\n";
					
					Debug.Log (myAchievements);
				} else
					Debug.Log ("No achievements returned");
			});
		}
		

	}


	/// <summary>
	/// Resets the row count, so offsets start at zero again for the new list.
	/// </summary>
	void CargoAchievements(IAchievement[] _listaLogros)
	{
		listaLogros = _listaLogros;
		numeroLogros = 0;
		print ("Llegaron los achivievements");
		if (scrollView[(int)MenuOpciones.tipoPanel] == null)
			return;
		// Destroy takes effect later in the frame, so childCount and the indices stay stable while
		// this loop runs.
		for (int i = 0; i < scrollView[(int)MenuOpciones.tipoPanel].childCount; i ++) {
			Transform hijoActual = scrollView [(int)MenuOpciones.tipoPanel].GetChild (i);
			if (hijoActual.gameObject.tag != "prefabScrollView")
				Destroy (hijoActual.gameObject);
		}
		print ("Numero de logros " + _listaLogros.Length);
		foreach (IAchievement logroActual in _listaLogros) {

			// Rows show the achievement id as text, not a description title.
			CrearLogroNGUI(logroActual.id.ToString(),logroActual.completed );

			print ("Logro " + logroActual.id);
		}
	}

	void CargarDescripcionesLogros(IAchievementDescription[] _descripciones)
	{

		descripcionesLogros = _descripciones;

		foreach(IAchievementDescription descActual in descripcionesLogros)
		{
			print ("descripcion  : " + descActual.title);
		}

	}
}
