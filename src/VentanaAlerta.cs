using UnityEngine;

/// <summary>
/// One alert panel per panel type; every array here is indexed by MenuOpciones.tipoPanel, so each
/// needs an entry at that index, and Init and the clicks must see the same value.
/// </summary>
public class VentanaAlerta : MonoBehaviour{

	Rect rectVentana;
	Rect rectTitulo;
	Rect rectMensaje;
	Rect rectBoton;

	public GUISkin guiJuego;
	public Texture2D fondo;

	private GameObject _objeto;
	private string _function;

	private float anchoBtn;
	

	private GUIStyle estilo;

	public GameObject[] ventanaAlerta;
	public UILabel[] labelTitulo;
	public UILabel[] labelMensaje;
	public UILabel[] labelCancel;

	public GameObject[] btnCancel;
	
	/// <summary>
	/// Sends the reply before hiding the panel; ClickCancel hides first. The reply goes only when
	/// Init got a method name, and a missing receiver method is ignored rather than raising an
	/// error.
	/// </summary>
	public void ClickOk(){

		if(_function != null){
			_objeto.SendMessage(_function, "ok", SendMessageOptions.DontRequireReceiver);
		}
		ventanaAlerta[(int) MenuOpciones.tipoPanel].SetActive(false);
	}

	public void ClickCancel(){
		ventanaAlerta[(int) MenuOpciones.tipoPanel].SetActive(false);
		if(_function != null){
			_objeto.SendMessage(_function, "cancel", SendMessageOptions.DontRequireReceiver);
		}
	}

	
	/// <summary>
	/// Inits the Alert popup
	/// </summary>
	/// <param name="titulo">Title</param>
	/// <param name="mensaje">Message</param>
	/// <param name="mostrarCancel">Whether the cancel button is shown</param>
	/// <param name="objeto">game object that send the message</param>
	/// <param name="function">The method to item that will be executed when a button is clicked</param>
	/// <param name="labelCancelar">Label for cancel button</param>
	public void Init(string titulo, string mensaje, bool mostrarCancel, GameObject objeto, string function = null, string labelCancelar = "Cancel"){
		_objeto        = objeto;
		_function      = function;

		labelTitulo[(int) MenuOpciones.tipoPanel].text   = titulo;
		labelMensaje[(int) MenuOpciones.tipoPanel].text = mensaje;
		labelCancel[(int) MenuOpciones.tipoPanel].text  = labelCancelar;
		
		ventanaAlerta[(int) MenuOpciones.tipoPanel].SetActive(true);
		btnCancel[(int) MenuOpciones.tipoPanel].SetActive(mostrarCancel);
	}
}
