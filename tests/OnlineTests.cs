/*
 * Covers the online services as the game uses them: Google Play sign-in through the Social API,
 * leaderboards from Google and from the game's own server, achievements with their coin reward,
 * ads from several networks, and in-app purchases. Helpers read components, check whether a button
 * is shown anywhere in the hierarchy, read the coin count, and pass walls by repeating "contact
 * Muro Respawn". Environment variables and Application.isEditor are process-wide, so the tests
 * restore them in finally blocks.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

public class OnlineTests
{
	static T En<T>(string objeto) where T : Component { return Sesion.Componente<T>(objeto); }
	/// <summary>
	/// A button counts as shown only if an object with this name is active in the hierarchy; Buscar
	/// also finds inactive ones.
	/// </summary>
	static bool Activo(string nombre) { return Anfitrion.Buscar(nombre).Any(g => g.activeInHierarchy); }
	static int Monedas() { return En<AdministradorItems>("AdministradorItems").itemMoneda.cantidad; }

	/// <summary>A run with the tutorials done and the achievements loaded from the pause menu.</summary>
	static void CorrerConLogros(Sesion s)
	{
		// Marks tutorials 0 to 7 as done so that no guide appears and pauses the run. Opening the
		// achievements panel once, before the section trigger, loads them.
		for (int i = 0; i < 8; i++) PlayerPrefs.SetInt("tutorialRealizado" + i, 1);
		s.Jugar();
		s.Correr("click MenuJuego ClicPausa", "click MenuJuego ClicScores", "click MenuOpciones ClicPanelLogros", "wait 0.1",
			"click MenuOpciones ClicBtnCerrar", "click MenuJuego ClicContinuar", "contact Plataforma TriggerInicioSeccion");
	}

	static string PasarMuros(Sesion s, int n)
	{
		// Sends one "contact Muro Respawn" per wall and returns the joined log.
		return s.Correr(Enumerable.Repeat("contact Muro Respawn", n).ToArray());
	}

	[Fact]
	public void Android_IniciaSesionAlAbrirOpciones_YLosBotonesSeAlternan()
	{
		// PLAYGAMES_PLAYER supplies the signed-in player's name; it is cleared in finally so that
		// it doesn't reach other tests.
		Environment.SetEnvironmentVariable("PLAYGAMES_PLAYER", "Ana");
		try
		{
			using (var s = new Sesion())
			{
				// Opening options signs in automatically. The log-out and log-in buttons then
				// alternate with the session state.
				s.Correr("click MenuPrincipal ClicOpciones", "wait 0.1");
				Assert.True(Social.localUser.authenticated);
				Assert.Equal("Ana", Social.localUser.userName);
				Assert.True(Activo("BtnGoogleLogOut"));
				Assert.False(Activo("BtnGoogleLogin"));

				s.Correr("click MenuOpciones ClicGoogleLogOut");
				Assert.False(Social.localUser.authenticated);
				Assert.True(Activo("BtnGoogleLogin"));
				Assert.False(Activo("BtnGoogleLogOut"));

				s.Correr("click MenuOpciones ClicGoogleLogIn", "wait 0.1");
				Assert.True(Social.localUser.authenticated);
				Assert.Equal("Ana", En<PanelLogin>("MenuOpciones").actualUsuarioGenmendia);
				Assert.True(Activo("BtnGoogleLogOut"));
			}
		}
		finally
		{
			Environment.SetEnvironmentVariable("PLAYGAMES_PLAYER", null);
		}
	}

	[Fact]
	public void EnElEditor_ElClienteDeMentiraRechazaLaSesion()
	{
		using (var s = new Sesion())
		{
			// The platform is reset and isEditor is set before scene 0 is reloaded, so the client
			// is set up again under editor conditions. Sign-in then fails, and the login button
			// stays shown.
			GooglePlayGames.PlayGamesPlatform.Reiniciar();
			Application.isEditor = true;
			try
			{
				Application.LoadLevel(0);
				string salida = s.Correr("wait 0.1", "click MenuPrincipal ClicOpciones", "click MenuOpciones ClicGoogleLogIn", "wait 0.1");
				Assert.Contains("Authentication failed", salida);
				Assert.False(Social.localUser.authenticated);
				Assert.True(Activo("BtnGoogleLogin"));
				Assert.False(Activo("BtnGoogleLogOut"));
			}
			finally
			{
				Application.isEditor = false;
			}
		}
	}

	[Fact]
	public void ElPuntajeDelFinDelJuego_SaleEnLaTablaDeGoogleYEnLaDelServidor()
	{
		using (var s = new Sesion())
		{
			s.Correr("click MenuPrincipal ClicOpciones", "type InputNickname Ana", "click MenuOpciones CambioNickName", "click MenuOpciones ClicBtnCerrar");
			s.Jugar();
			// After two walls and a collision, the run is lost after 5 s. The score then shows as
			// 20 both in the Google table and in the server table.
			s.Correr("contact Plataforma TriggerInicioSeccion", "contact Muro Respawn", "contact Muro Respawn", "contact Muro Colision", "wait 5");
			Assert.True(En<Juego>("Juego").EstaEstadoPerdio());
			s.Correr("click MenuJuego ClicMenu", "wait 1", "click MenuPrincipal ClicOpciones", "click MenuOpciones ClicPanelPuntajes");

			PanelPuntajes panel = En<PanelPuntajes>("MenuOpciones");
			s.Correr("click MenuOpciones ClicGoogle", "wait 0.1");
			Assert.Equal("\n1", panel.labelPosicionJugador[0].text);
			Assert.Equal("\nlocal-Jugador", panel.labelNombre[0].text);
			Assert.Equal("\n20", panel.labelMuros[0].text);
			Assert.Contains("YOUR_LEADERBOARD_ID_WALLS:\n\t1. Jugador 2", s.Correr("click MenuOpciones VerPuntajesGoogle"));

			// After signing out, a refresh reads the server table, where the score is stored under
			// the typed nickname. Asking for the Google table while signed out shows the login
			// alert.
			s.Correr("click MenuOpciones ClicGoogleLogOut", "click MenuOpciones RefreshScores", "wait 0.5");
			Assert.Equal("\nAna", panel.labelNombre[0].text);
			Assert.Equal("\n20", panel.labelMuros[0].text);

			string alerta = s.Correr("click MenuOpciones ClicGoogle", "screen");
			Assert.Contains("You have to login with google", alerta);
		}
	}

	[Fact]
	public void TablaDelServidor_SaltaLosNombresEnBlanco_PeroCuentaSuPuesto()
	{
		using (var s = new Sesion())
		{
			// The server gets scores of 90, 70 and 50. The blank name is left out of the rows but
			// still holds rank 1, so the shown ranks start at 2. Each label starts with "\n" and
			// adds "\nvalue" per row.
			s.Servidor.GuardarPuntaje(" ", 90);
			s.Servidor.GuardarPuntaje("Ana", 70);
			s.Servidor.GuardarPuntaje("Bo", 50);
			s.Correr("click MenuPrincipal ClicOpciones", "click MenuOpciones ClicGoogleLogOut", "click MenuOpciones ClicPanelPuntajes",
				"click MenuOpciones RefreshScores", "wait 0.5");
			PanelPuntajes panel = En<PanelPuntajes>("MenuOpciones");
			Assert.Equal("\n2\n3", panel.labelPosicionJugador[0].text);
			Assert.Equal("\nAna\nBo", panel.labelNombre[0].text);
			Assert.Equal("\n70\n50", panel.labelMuros[0].text);
		}
	}

	[Fact]
	public void PanelDeLogros_UnaFilaPorLogro_CadaUnaMasAbajo_YSeRehaceAlVolver()
	{
		using (var s = new Sesion())
		{
			s.Correr("click MenuPrincipal ClicOpciones", "wait 0.1");
			Social.ReportProgress("ACHIEVEMENT_50_WALLS_ID", 100, null);
			// The panel is opened twice after one achievement is reported complete, and the
			// rebuild must not duplicate rows. Each of the five rows is 0.1 lower than the last.
			// Child 0 shows when locked and child 1 when unlocked. Only row 1 is unlocked, and it
			// carries that ID.
			s.Correr("click MenuOpciones ClicPanelLogros", "wait 0.1", "click MenuOpciones ClicPanelLogros", "wait 0.1");

			GameObject[] filas = Anfitrion.Buscar("Logro(Clone)").ToArray();
			Assert.Equal(5, filas.Length);
			for (int i = 0; i < 5; i++)
			{
				Assert.Equal(-0.1f * i, filas[i].GetComponent<UIAnchor>().relativeOffset.y, 4);
				bool desbloqueado = i == 1;
				Assert.Equal(!desbloqueado, filas[i].transform.GetChild(0).gameObject.activeSelf);
				Assert.Equal(desbloqueado, filas[i].transform.GetChild(1).gameObject.activeSelf);
			}
			Assert.Equal("ACHIEVEMENT_50_WALLS_ID", filas[1].GetComponent<UILabel>().text);
		}
	}

	[Fact]
	public void Logro25Muros_EnLaCarrera_AvisaDaMonedasYPausaHastaConfirmar()
	{
		using (var s = new Sesion())
		{
			CorrerConLogros(s);
			Juego juego = En<Juego>("Juego");
			int monedas = Monedas();
			// 24 walls keep the run going. The 25th reports the achievement, shows the alert,
			// pauses the run and adds 10 coins, and Ok resumes.
			PasarMuros(s, 24);
			Assert.Equal(24, juego.NumMurosPasados());
			Assert.True(juego.EstaEstadoJugando());

			string salida = PasarMuros(s, 1) + s.Correr("screen");
			Assert.Contains("achievement ACHIEVEMENT_25_WALLS_ID at 100% (unlocked)", salida);
			Assert.Contains("Label LabelTitulo: !! Achievement !!", salida);
			Assert.True(juego.EstaEstadoPausado());
			Assert.Equal(monedas + 10, Monedas());

			s.Correr("click VentanaAlerta ClickOk");
			Assert.True(juego.EstaEstadoJugando());
		}
	}

	[Fact]
	public void SinLogrosCargados_OConElLogroYaHecho_CadaMuroCuentaUnoYNoHayAviso()
	{
		using (var s = new Sesion())
		{
			s.Jugar();
			s.Correr("contact Plataforma TriggerInicioSeccion");
			// Without loaded achievements, each wall still counts once.
			PasarMuros(s, 2);
			Assert.True(Social.localUser.authenticated);
			Assert.Equal(2, En<Juego>("Juego").NumMurosPasados());
		}
		using (var s = new Sesion())
		{
			s.Correr("wait 0.1");
			// Here the 25-wall achievement is already complete before loading. So 25 walls bring
			// no report, no alert, no pause and no coins.
			Social.ReportProgress("ACHIEVEMENT_25_WALLS_ID", 100, null);
			CorrerConLogros(s);
			int monedas = Monedas();
			string salida = PasarMuros(s, 25);
			Assert.DoesNotContain("!! Achievement !!", s.Correr("screen"));
			Assert.DoesNotContain("ReportProgress", salida);
			Assert.True(En<Juego>("Juego").EstaEstadoJugando());
			Assert.Equal(monedas, Monedas());
		}
	}

	[Fact]
	public void RevMob_BannerEnOpciones_PantallaCompletaAlMenuYAlPerder_YSusAvisosPausanLaCarrera()
	{
		using (var s = new Sesion())
		{
			// The banner shows when options open and is released when they close. The fullscreen
			// ad comes between 49 and 51 s after closing.
			Assert.Contains("RevMob: would show a banner", s.Correr("click MenuPrincipal ClicOpciones"));
			Assert.Contains("banner at TopLeft (0, 0, 450x80) released", s.Correr("click MenuOpciones ClicBtnCerrar"));
			Assert.DoesNotContain("fullscreen", s.Correr("wait 49"));
			Assert.Contains(">>> AdDisplayed: Fullscreen", s.Correr("wait 2"));

			s.Jugar();
			Juego juego = En<Juego>("Juego");
			// A banner display doesn't pause the run. Popup and link ads pause it until Continue
			// is clicked, and losing shows a fullscreen ad.
			En<Publicidad>("Publicidad").AdDisplayed("Banner");
			Assert.True(juego.EstaEstadoJugando());
			Assert.Contains(">>> AdDisplayed: Popup", s.Correr("click Publicidad CrearPopUp"));
			Assert.True(juego.EstaEstadoPausado());
			s.Correr("click MenuJuego ClicContinuar");
			Assert.Contains(">>> AdDisplayed: Link", s.Correr("click Publicidad MoreGamesRm"));
			Assert.True(juego.EstaEstadoPausado());

			s.Correr("click MenuJuego ClicContinuar", "contact Plataforma TriggerInicioSeccion", "contact Muro Colision");
			Assert.Contains("RevMob: would show a fullscreen ad", s.Correr("wait 5"));
			Assert.True(juego.EstaEstadoPerdio());
		}
	}

	[Fact]
	public void AdMobMuestraElIntersticialAlCargar_YChartboostSusOtrasApps()
	{
		using (var s = new Sesion())
		{
			Publicidad publicidad = En<Publicidad>("Publicidad");
			publicidad.redPublicidad = Publicidad.RedPublicidad.admob;
			string salida = s.Correr("click Publicidad CrearFullscreen", "wait 0.1");
			int cargado = salida.IndexOf("AdMob: interstitial YOUR_ADMOB_INTERSTITIAL_UNIT_ID loaded");
			// The interstitial's "loaded" line must come before its "would show" line in the log.
			Assert.InRange(cargado, 0, salida.IndexOf("AdMob: would show interstitial"));

			publicidad.redPublicidad = Publicidad.RedPublicidad.charboost;
			Assert.Contains("Chartboost: would show the more-apps page", s.Correr("click Publicidad MoreGamesCB"));
			// With admobActivo off, a fullscreen request logs nothing from Chartboost.
			publicidad.admobActivo = false;
			Assert.DoesNotContain("Chartboost", s.Correr("click Publicidad CrearFullscreen", "wait 0.1"));
		}
	}

	[Fact]
	public void SinPublicidad_SigueApagadaAlVolverAEmpezar()
	{
		using (var s = new Sesion())
		{
			// Removing ads persists across a restart: nothing shows in 51 s, and usarPublicidad
			// stays false.
			s.Correr("click Publicidad QuitarPublicidadJuego");
			s.Reiniciar();
			string salida = s.Correr("click MenuPrincipal ClicOpciones", "click MenuOpciones ClicBtnCerrar", "wait 51");
			Assert.DoesNotContain("RevMob", salida);
			Assert.False(En<Publicidad>("Publicidad").usarPublicidad);
		}
	}

	[Fact]
	public void Compras_SinPagoFallan_YPagadasDanMonedasComboYQuitanLaPublicidad()
	{
		using (var s = new Sesion())
		{
			AdministradorItems admin = En<AdministradorItems>("AdministradorItems");
			int monedas = Monedas();
			s.Correr("click MenuPrincipal ClicOpciones", "click MenuOpciones ClicPanelIAP");
			// Without a test payment, the first pack fails and changes neither the coins nor the
			// ads.
			Assert.Contains("purchaseFailedEvent: Unable to buy item com.altalia.pack100monedas: not paid", s.Correr("click MenuOpciones ClicIAP1", "wait 0.1"));
			Assert.Equal(monedas, Monedas());
			Assert.True(En<Publicidad>("Publicidad").usarPublicidad);

			// With test payment on, pack 2 queries the inventory, consumes the purchase, gives
			// 2500 coins and turns ads off. Pack 3 adds 10 slow-time items, and ComprarPrueba adds
			// 50 more coins, for +2550 in all.
			GoogleIAB.PagarParaPrueba(true);
			string salida = s.Correr("click MenuOpciones ClicIAP2", "wait 0.2", "screen");
			Assert.Contains("purchaseSucceededEvent", salida);
			Assert.Contains("GoogleIAB: inventory queried, 1 owned", salida);
			Assert.Contains("consumePurchaseSucceededEvent", salida);
			Assert.Contains("Label LabelMensaje: You have buy 2500 coins", salida);
			Assert.Equal(monedas + 2500, Monedas());
			Assert.False(En<Publicidad>("Publicidad").usarPublicidad);

			int tiempo = admin.itemTiempoLento.cantidad;
			s.Correr("click MenuOpciones ClicIAP3", "wait 0.2");
			Assert.Equal(tiempo + 10, admin.itemTiempoLento.cantidad);
			s.Correr("click IAPManager ComprarPrueba", "wait 0.2");
			Assert.Equal(monedas + 2550, Monedas());
		}
	}
}
