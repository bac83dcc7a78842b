/*
 * Routes three coin-pack button clicks to IAPManager purchase calls, and Start takes menuOpciones
 * from the MenuOpciones on the same GameObject, replacing any inspector value.
 */
using UnityEngine;

public class PanelCompraCoins : MonoBehaviour {

	
	public MenuOpciones menuOpciones;

	public IAPManager iAPManager;

	public AudioClip sndCompra;

	Vector2 offset;

	void Start()
	{

		menuOpciones = GetComponent< MenuOpciones>();
	}



	public void Init()
	{

	}

	public void ClicIAP1()
	{
		iAPManager.ComprarPackMonedas100();

	}

	public void ClicIAP2()
	{
		iAPManager.ComprarPackMonedas250();


	}

	public void ClicIAP3()
	{
		iAPManager.btnComprasIAP3();
	}
}
