/*
 * Runs the in-game menus. It toggles the HUD, pause, game-over and save-me panels and forwards
 * button actions to the Juego object: pause, resume, retry, power-ups and acceleration. Every
 * panel array is indexed by MenuOpciones.tipoPanel cast to int, so each array needs one entry per
 * orientation value, in enum order. Awake finds Juego before Start picks the portrait or landscape
 * save-me sprites. The wall and score labels are refreshed whenever the pause or game-over panel
 * opens.
 */
using System;
using UnityEngine;

public class MenuJuego : MonoBehaviour
{
    public GameObject[] panelPausa;

    public GameObject[] panelHUD;

    public GameObject[] panelOpciones;

    public MenuOpciones menuOpciones;

    public Publicidad publicidad;

    private Rect rectAcelerar;

    public Juego juego;

    /// <summary>
    /// Set while the accelerate button is held, so releasing it or hovering out stops acceleration
    /// only once.
    /// </summary>
    public bool acelerando;

    public GameObject[] btnContinuar;

    public GameObject[] panelSaveMe;

    public UISprite[] spritesSaveMePortrait;

    public UISprite[] spritesSaveMeLandscape;

    public UISprite[] spritesSaveMe;

    public int spritesSaveMeTam;

    public UILabel[] labelNumeroMuros;

    public UILabel[] labelPuntos;

    private void Start()
    {
        // Chooses which orientation's sprites ActivarBtnSaveMe and AnimarSaveMe work on.
        if (MenuOpciones.tipoPanel == MenuOpciones.OrientacionPanel.PanelPortrait)
        {
            this.spritesSaveMe = this.spritesSaveMePortrait;
        }
        else
        {
            this.spritesSaveMe = this.spritesSaveMeLandscape;
        }
        this.spritesSaveMeTam = this.spritesSaveMe.Length;
    }

    public void CogioMoneda()
    {
    }

    public void ClicContinuar()
    {
        // Resuming restores the HUD for the current orientation and hides the pause panel before
        // unpausing the game.
        this.panelHUD[(int)MenuOpciones.tipoPanel].SetActive(true);
        this.panelPausa[(int)MenuOpciones.tipoPanel].SetActive(false);
        this.juego.DespausarJuego();
        // Resuming also calls DestuirBanner on the ad component.
        this.publicidad.DestuirBanner();
    }

    public void ClicRetry()
    {
        this.panelHUD[(int)MenuOpciones.tipoPanel].SetActive(true);
        this.panelPausa[(int)MenuOpciones.tipoPanel].SetActive(false);
        this.juego.VolverEmpezarJuego();
    }

    public void ClicScores()
    {
        this.menuOpciones.gameObject.SetActive(true);
        this.panelPausa[(int)MenuOpciones.tipoPanel].SetActive(false);
        this.panelOpciones[(int)MenuOpciones.tipoPanel].SetActive(true);
        this.menuOpciones.ActivarMenuOpciones();
        this.menuOpciones.ActivarPanelPuntajes();
        this.menuOpciones.ConfigurarPanelPapaAnterior(this.panelPausa[(int)MenuOpciones.tipoPanel]);
    }

    public void ClicMore()
    {
        this.publicidad.MoreGamesCB();
    }

    public void ClicMenu()
    {
        // Loads the scene at build index 0.
        Application.LoadLevel(0);
    }

    public void ClicPausa()
    {
        // The continue button is re-shown here because ActivarMenuPerdio hides it on the same
        // pause panel when the player loses.
        this.btnContinuar[(int)MenuOpciones.tipoPanel].SetActive(true);
        this.panelHUD[(int)MenuOpciones.tipoPanel].SetActive(false);
        this.panelPausa[(int)MenuOpciones.tipoPanel].SetActive(true);
        this.juego.PausarJuego();
        this.AsignarLabelMuros();
    }

    public void GastarVida()
    {
        this.panelHUD[(int)MenuOpciones.tipoPanel].SetActive(true);
        this.panelSaveMe[(int)MenuOpciones.tipoPanel].SetActive(false);
        this.juego.GastarVidaJugar();
    }

    public void Clic_Invisibilidad()
    {
        this.juego.UtilizarInvisibilidad();
    }

    public void Clic_Cohete()
    {
        this.juego.UtilizarCohete();
    }

    public void Clic_TiempoLento()
    {
        this.juego.UtilizarTiempoLento();
    }

    public void Presiono_Acelerar()
    {
        this.juego.Acelerar(true);
        this.acelerando = true;
    }

    public void OnHoverOut_Acelerar()
    {
        MonoBehaviour.print("OnHoverOut ");
        if (this.acelerando)
        {
            this.acelerando = false;
            this.juego.Acelerar(false);
        }
    }

    public void Solto_Acelerar()
    {
        if (this.acelerando)
        {
            this.acelerando = false;
            this.juego.Acelerar(false);
        }
    }

    private void Awake()
    {
        this.juego = UnityEngine.Object.FindObjectOfType<Juego>();
    }

    /// <summary>
    /// Hides the HUD and every save-me sprite, then shows or hides the save-me panel. AnimarSaveMe
    /// later reveals the sprites one at a time by index.
    /// </summary>
    public void ActivarBtnSaveMe(bool activar)
    {
        this.panelHUD[(int)MenuOpciones.tipoPanel].SetActive(false);
        for (int i = 0; i < this.spritesSaveMe.Length; i++)
        {
            this.spritesSaveMe[i].gameObject.SetActive(false);
        }
        this.panelSaveMe[(int)MenuOpciones.tipoPanel].SetActive(activar);
    }

    public void ActivarMenuPerdio()
    {
        this.panelPausa[(int)MenuOpciones.tipoPanel].SetActive(true);
        this.btnContinuar[(int)MenuOpciones.tipoPanel].SetActive(false);
        this.AsignarLabelMuros();
    }

    private void AsignarLabelMuros()
    {
        // In English the label reads, for example, "You reached  12  walls", with two spaces on
        // each side of the count.
        string cantidadMuros = this.juego.NumMurosPasados().ToString();
        string textoAlcanzaste = "You reached";
        // For other languages "You reached" and "wallss" are passed to Traductor as lookup keys.
        // English swaps the key for the literal "walls".
        string textoMuros = "wallss";
        if (this.menuOpciones.diccionario.idioma != Diccionario.Idioma.Ingles)
        {
            textoAlcanzaste = this.menuOpciones.diccionario.Traductor("You reached");
            textoMuros = this.menuOpciones.diccionario.Traductor("wallss");
        }
        else
        {
            textoMuros = "walls";
        }
        this.labelNumeroMuros[(int)MenuOpciones.tipoPanel].text = string.Concat(textoAlcanzaste, "  ", cantidadMuros, "  ", textoMuros);
        this.labelPuntos[(int)MenuOpciones.tipoPanel].text = this.juego.adminItems.Puntaje().ToString();
    }

    /// <summary>
    /// numero must be a valid index into the sprite array chosen in Start.
    /// </summary>
    public void AnimarSaveMe(int numero)
    {
        this.spritesSaveMe[numero].gameObject.SetActive(true);
    }
}
