/*
 * Covers the menus through scripted clicks, typing and key presses. It tests translated titles and
 * labels, the portrait or landscape choice made from screen size and density, the options panels,
 * the saved nickname, the store and the Escape exit dialog. "screen" dumps the visible labels and
 * inputs as "Label Name: text" lines, which the assertions search. Reiniciar restarts the game
 * with saved preferences kept, so it shows what persists. Some tests open a second Sesion to
 * compare a changed state with a fresh one.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void LosTitulosDeLosPanelesYElLetreroDeMurosSeTraducen()
	{
		using (var s = new Sesion())
		{
			// After choosing Spanish, each panel's title and the pause menu's wall counter appear
			// translated.
			Assert.Contains("Label TituloPanel: Sesion", s.Correr("click MenuOpciones ClicEspanol", "click MenuPrincipal ClicOpciones", "screen"));
			Assert.Contains("Label TituloPanel: Tienda", s.Correr("click MenuOpciones ClicPanelTienda", "screen"));
			Assert.Contains("Label TituloPanel: Configuracion", s.Correr("click MenuOpciones ClicPanelConfiguracion", "screen"));
			s.Correr("click MenuOpciones ClicBtnCerrar");
			s.Jugar();
			Assert.Contains("Label LabelNumeroMuros: Tu pasaste  0  muros", s.Correr("click MenuJuego ClicPausa", "screen"));
		}
		using (var s = new Sesion())
		{
			s.Jugar();
			// This session never clicks a language, and its wall counter is in English.
			Assert.Contains("Label LabelNumeroMuros: You reached  0  walls", s.Correr("click MenuJuego ClicPausa", "screen"));
		}
	}

	[Fact]
	public void UnTelefonoVaEnVertical_YUnaTabletaEnHorizontal()
	{
		// 800x1280 at 320 dpi is treated as a phone and gets the portrait interface. Fonts are
		// height/50 (1280/50 = 25 with integer division), and the wall counter is twice that, 50.
		// The two main-menu buttons sit at relative x offsets -0.05 and 0.05.
		using (var s = new Sesion(800, 1280, 320))
		{
			Assert.True(GameObject.Find("InterfazPortrait").activeSelf);
			// GameObject.Find returns only active objects, so the hidden interface is looked up
			// through Anfitrion.Buscar.
			Assert.False(Anfitrion.Buscar("InterfazLandScape").First().activeSelf);
			Assert.True(CorrecionFuente.portrait);
			Assert.Equal(1280 / 50, Sesion.Componente<CorrecionFuente>("CorrecionFuente").guiJuego.label.fontSize);
			Assert.Equal(1280 / 50 * 2, Sesion.Componente<CorrecionFuente>("CorrecionFuente").guiJuego.GetStyle("LabelNumeroMuros").fontSize);
			BotonesGrid grid = Sesion.Componente<BotonesGrid>("PanelMenuPrincipal");
			Assert.Equal(new[] { -0.05f, 0.05f }, grid.botones.Select(b => b.relativeOffset.x).ToArray());
		}
		// 2560x1600 at 160 dpi counts as a tablet and gets the landscape panel. The button font is
		// width/50, which is 51.
		using (var s = new Sesion(2560, 1600, 160))
		{
			Assert.Equal(MenuOpciones.OrientacionPanel.PanelLandscape, MenuOpciones.tipoPanel);
			Assert.True(GameObject.Find("InterfazLandScape").activeSelf);
			Assert.False(Anfitrion.Buscar("InterfazPortrait").First().activeSelf);
			Assert.False(CorrecionFuente.portrait);
			Assert.Equal(2560 / 50, Sesion.Componente<CorrecionFuente>("CorrecionFuente").guiJuego.button.fontSize);
			Assert.Contains("Label BotonPlay: Play", s.Correr("screen"));
		}
	}

	[Fact]
	public void CadaPanelDeOpcionesSeMuestraSoloConSuTitulo_YCerrarVuelveAlMenu()
	{
		using (var s = new Sesion())
		{
			string opciones = s.Correr("click MenuPrincipal ClicOpciones", "screen");
			Assert.Contains("Label TituloPanel: Session", opciones);
			Assert.DoesNotContain("BotonPlay", opciones);
			string[] paneles = { "PanelSession", "PanelTienda", "PanelIAP", "PanelPuntajes", "PanelLogros", "PanelConfiguracion" };
			string[] clics = { "ClicPanelSession", "ClicPanelTienda", "ClicPanelIAP", "ClicPanelPuntajes", "ClicPanelLogros", "ClicPanelConfiguracion" };
			string[] titulos = { "Session", "Store", "Buy Coins", "Leaderboard", "Achievement", "settings" };
			// Each panel click must leave only its own panel active and must set its title. The
			// titles are checked exactly as shown, including the lowercase "settings".
			for (int i = 0; i < paneles.Length; i++)
			{
				Assert.Contains("Label TituloPanel: " + titulos[i], s.Correr("click MenuOpciones " + clics[i], "screen"));
				for (int j = 0; j < paneles.Length; j++)
					Assert.Equal(i == j, GameObject.Find(paneles[j]) != null);
			}
			string menu = s.Correr("click MenuOpciones ClicBtnCerrar", "screen");
			Assert.Contains("Label BotonPlay: Play", menu);
			Assert.DoesNotContain("TituloPanel", menu);
		}
	}

	[Fact]
	public void ElApodoSeGuardaYSeVeAlVolverAEmpezar()
	{
		using (var s = new Sesion())
		{
			s.Correr("click MenuPrincipal ClicOpciones");
			Assert.Contains("Input InputNickname: nickname", s.Correr("click MenuOpciones ClicPanelSession", "screen"));
			// CambioNickName saves the typed nickname, and after a restart the input shows it
			// instead of the default "nickname".
			s.Correr("type InputNickname Pepe", "click MenuOpciones CambioNickName");
			s.Reiniciar();
			s.Correr("click MenuPrincipal ClicOpciones");
			Assert.Contains("Input InputNickname: Pepe", s.Correr("screen"));
		}
	}

	[Fact]
	public void LaTiendaVendeConMonedasSuficientes_YLasCantidadesDuranSiNadieLasToca()
	{
		using (var s = new Sesion())
		{
			AdministradorItems admin = Sesion.Componente<AdministradorItems>("AdministradorItems");
			// Coins are topped up by 299 before the purchase. After buying a life, 50 coins remain
			// and lives rise to 2.
			admin.AumentarCantItem(Item.TipoItem.moneda, 299);
			s.Correr("click MenuPrincipal ClicOpciones", "click MenuOpciones ClicPanelTienda");
			string compra = s.Correr("click MenuOpciones ClicCompraVidas", "screen");
			Assert.Contains("Sound: transaccionExitosa", compra);
			Assert.Contains("Label LabelMensaje: Added  1 \nLifes ", compra);
			Assert.Contains("Label LabelMonedas: 50", compra);
			Assert.Equal(2, admin.itemVidas.cantidad);

			// Closing the alert and then buying rockets with 50 coins fails: the error sound
			// plays, the message shows, and rockets stay at 1. Under Spanish, the same failure
			// shows the translated message.
			string falla = s.Correr("click VentanaAlerta ClickCancel", "click MenuOpciones ClicCompraRockets", "screen");
			Assert.Contains("Sound: transaccionErronea", falla);
			Assert.Contains("Label LabelMensaje: Not enough coins", falla);
			Assert.Equal(1, admin.itemCohetes.cantidad);
			s.Correr("click MenuOpciones ClicEspanol", "click MenuOpciones ClicCompraRockets");
			Assert.Equal("No tienes monedas suficientes", Sesion.Componente<VentanaAlerta>("VentanaAlerta").labelMensaje[0].text);

			// After a restart, the coin and life counts are read back from the saved prefs.
			s.Reiniciar();
			admin = Sesion.Componente<AdministradorItems>("AdministradorItems");
			Assert.Equal(50, admin.itemMoneda.cantidad);
			Assert.Equal(2, admin.itemVidas.cantidad);

			// Between runs, the coin line of the prefs file is overwritten with 9999 up to the
			// "%7C" marker, and the rest of the line is kept. The edited value isn't accepted, and
			// coins load as 1.
			s.Reiniciar(entreUnoYOtro: () =>
			{
				string[] lineas = File.ReadAllLines(s.prefs);
				for (int i = 0; i < lineas.Length; i++)
					if (lineas[i].StartsWith("monedas\t")) lineas[i] = "monedas\t9999" + lineas[i].Substring(lineas[i].IndexOf("%7C"));
				File.WriteAllLines(s.prefs, lineas);
			});
			Assert.Equal(1, Sesion.Componente<AdministradorItems>("AdministradorItems").itemMoneda.cantidad);
		}
	}

	[Fact]
	public void EscapeEnElMenuPreguntaAntesDeSalir()
	{
		using (var s = new Sesion())
		{
			s.Correr("click MenuOpciones ClicEspanol");
			// Escape on the main menu opens the exit alert, here in Spanish. Cancel closes it
			// without ending the game. Escape followed by Ok sets Termino.
			string alerta = s.Correr("key Escape", "screen");
			Assert.Contains("Label LabelTitulo: Salir", alerta);
			Assert.Contains("Label LabelMensaje: Cerrar el juego ?", alerta);
			Assert.Contains("Label LabelCancel: Cancelar", alerta);
			Assert.DoesNotContain("LabelTitulo", s.Correr("click VentanaAlerta ClickCancel", "screen"));
			Assert.False(s.Termino);
			s.Correr("key Escape", "click VentanaAlerta ClickOk");
			Assert.True(s.Termino);
		}
	}
}
