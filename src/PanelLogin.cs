/*
 * Runs the login panel. On Android with Google Play enabled, Start asks the Social API to
 * authenticate, and the callback records the user name and swaps the login and logout buttons.
 * Every button array is indexed by MenuOpciones.tipoPanel, so each needs an entry at that index.
 * Init and CambioNickName read and write the nickname under one PlayerPrefs key. ClicGoogleLogIn
 * and ClicGoogleLogOut repeat authentication and sign-out when the user asks for them.
 */
using UnityEngine;

using GooglePlayGames;

public class PanelLogin : MonoBehaviour {

	public bool logeadoRaldedor;

	public MenuOpciones menuOpciones;

	public UIInput[] inputNickname;

	public GameObject[] btnGoogleLogin;

	public GameObject[] btnGoogleLogOut;

	public  GameObject [] labelOr;

	public string actualUsuarioGenmendia = string.Empty;
	
	void Start () {
		menuOpciones = GetComponent<MenuOpciones>();

		// Authenticate returns before its callback runs, so the ConectadoGooglePlus check below
		// sets the buttons first and the callback may later override them.
		if(Application.platform == RuntimePlatform.Android &&  menuOpciones.usarGooglePlay)
			// Authenticate and register a ProcessAuthentication callback
			// This call needs to be made before we can proceed to other calls in the Social API
			Social.localUser.Authenticate ( (bool success) => {
				if (success) {
					print ("Authentication successful");
					string userInfo = "Username: " + Social.localUser.userName + 
							"\nUser ID: " + Social.localUser.id + 
							"\nIsUnderage: " + Social.localUser.underage;
					print (userInfo);
					actualUsuarioGenmendia = Social.localUser.userName;
					ActivarBtnLogin(false);
				}
				else
				{
					print ("Authentication failed");
					ActivarBtnLogin(true);
				}
				
			});

		// With Google Play off, these objects are hidden here, but the ConectadoGooglePlus branch
		// below turns one button back on, which is why both buttons are hidden again at the end of
		// Start.
		if (!menuOpciones.usarGooglePlay) {
			btnGoogleLogin[(int)MenuOpciones.tipoPanel].SetActive(false);
		
			btnGoogleLogOut[(int)MenuOpciones.tipoPanel].SetActive(false);
			
			labelOr[(int)MenuOpciones.tipoPanel].SetActive(false);
				}
		
		if (ConectadoGooglePlus ()) {

			ActivarBtnLogin(false);
		}
		else
		{
			ActivarBtnLogin(true);
		}

	
		// Both nickname inputs are translated in place, whichever tipoPanel is active.
		inputNickname[0].value = menuOpciones.diccionario.Traductor(inputNickname[0].value);
		inputNickname[1].value = menuOpciones.diccionario.Traductor(inputNickname[1].value);
		if(!menuOpciones.usarGooglePlay)
		{
			btnGoogleLogin[(int)MenuOpciones.tipoPanel].SetActive(false);
			
			btnGoogleLogOut[(int)MenuOpciones.tipoPanel].SetActive(false);
		}
	}

	/// <summary>
	/// The two buttons always end in opposite states: true shows login and hides logout.
	/// </summary>
	void ActivarBtnLogin(bool activar)
	{
		btnGoogleLogin[(int)MenuOpciones.tipoPanel].SetActive ( activar);
		
		btnGoogleLogOut[(int)MenuOpciones.tipoPanel].SetActive (!activar);
	}

	public void Init(){
			// Falls back to "nickname" when the key was never saved, then shows the value in the
			// active panel's input.
			actualUsuarioGenmendia =PlayerPrefs.GetString ("UsuarioRaldedorNokabe", "nickname");
			
			inputNickname[(int)MenuOpciones.tipoPanel].value = actualUsuarioGenmendia;
	}

	public void ClicGoogleLogIn()
	{
		// Unlike Start, this also tries iPhone; with Google Play off or on another platform the
		// click does nothing.
		if(menuOpciones.usarGooglePlay)
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer )
			// Authenticate and register a ProcessAuthentication callback
			// This call needs to be made before we can proceed to other calls in the Social API
			Social.localUser.Authenticate ( (bool success) => {
				if (success) {
					print ("Authentication successful");
					string userInfo = "Username: " + Social.localUser.userName + 
						"\nUser ID: " + Social.localUser.id + 
						"\nIsUnderage: " + Social.localUser.underage;
					print (userInfo);
					actualUsuarioGenmendia = Social.localUser.userName;
					ActivarBtnLogin(false);
				}
				else
				{
					print ("Authentication failed");

					ActivarBtnLogin(true);

				}
				
			});
	}

	public void ClicGoogleLogOut()
	{

		// Buttons return to login before sign-out; the cast needs PlayGamesPlatform to be the
		// active social platform.
		if (ConectadoGooglePlus ()) {
					ActivarBtnLogin(true);

					((PlayGamesPlatform) Social.Active).SignOut();
				}


	}




	public  bool  ConectadoGooglePlus()
	{
		return Social.localUser.authenticated;

	}


	#region Registro Login



	public void CambioNickName()
	{
		print ("cambio de nick name ");
		// Saves under the same key Init reads, so the next Init shows this nickname.
		PlayerPrefs.SetString ("UsuarioRaldedorNokabe",inputNickname[(int)MenuOpciones.tipoPanel].value);
		logeadoRaldedor = true;

	
	}
	#endregion


}
