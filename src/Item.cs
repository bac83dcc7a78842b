/*
 * Serializable records edited in the Inspector. Item groups an item's type, prefab, counts, UI
 * sprites and labels, and pack values. Nivel groups a level's wall, hand and foot counts, the wall
 * type for the centre, right and left slots, speed, position, tutorial and unlock settings.
 */
using UnityEngine;
using System;
[System.Serializable]
public class Item
{
	public enum TipoItem
	{
		moneda,
		tiempoLento,
		invisibilidad,
		cohete,
		vida,
        jetPack
	}
	
	public string nombre;
	public string nombreLlave;
	public TipoItem tipoItem;
	public GameObject prefabItem;
	public int cantidad;
	public UISprite[] textura;
	public UILabel[] texto;
	public int valorPack;
	public Texture2D texturaPackItems;
	public int cantidadItemsPack;
}

[System.Serializable]
public class Nivel
{
    public enum TipoMuro
    {
        normal,
        abrirPiernas,
        normal_abrirPiernas,
        solido,
        saltar,
        girado,
        aleatorios
    }
	public string nombre;
	public int muroActivo;
    public int numManos;
    public int numPies;
    public int numeroMuros;
	public int ptoWayPointg;
	/// <summary>
	/// All three wall slots default to normal when a new Nivel is created.
	/// </summary>
	public TipoMuro tipoMuroCentro=TipoMuro.normal;
    public TipoMuro tipoMuroDer = TipoMuro.normal;
    public TipoMuro tipoMuroIzq = TipoMuro.normal;
	public float velocidad;
	/// <summary>
	/// posAleatoria defaults to true for a newly created Nivel.
	/// </summary>
	public bool posAleatoria=true;
	public Transform posicionDelNivel;
	public ManejadorTutorial.TipoTutorial tutorial;
	public int itemsDesbloqueado;
	public bool tutorialRealizado;
}
