/*
 * Plays runs of the game through a Sesion and checks the rules of a run. These cover start values
 * from the server or defaults, walls arriving with sections and counting when passed, levels
 * advancing by walls, and lives, the save-me countdown and defeat. They also cover power-up items,
 * HUD input, pause, item pickup, and the player's look and jet pack. Each test opens its own
 * Sesion in a using block and calls s.Jugar() to reach a running game. It then drives play with
 * text commands passed to Correr, searching their output for labels and sounds and reading Juego
 * state directly between commands.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CarreraTests
{
	/// <summary>
	/// Looks the component up again through Sesion.Componente on each call; the tests call it only
	/// after s.Jugar().
	/// </summary>
	static Juego Juego() { return Sesion.Componente<Juego>("Juego"); }

	[Fact]
	public void LaCarreraEmpiezaConElPrimerCielo_DosVidas_YLosValoresDelServidor()
	{
		using (var s = new Sesion())
		{
			// Set before Jugar, so the assertion on probabilidadMoneda below checks that 0.9 came
			// through from the server.
			s.Servidor.ProbabilidadMoneda = 0.9f;
			s.Jugar();
			Juego juego = Juego();
			Assert.Equal(juego.materialesSkybox[0], RenderSettings.skybox);
			Assert.Equal(2, juego.adminItems.itemVidas.cantidad);
			Assert.Equal(juego.niveles[0].velocidad, juego.plataforma._velocidadPlataforma);
			Assert.Equal(juego.niveles[0].itemsDesbloqueado, juego.itemsDesbloqueados);
			Assert.Equal(0.9f, juego.GetComponent<ControlEscenario>().probabilidadMoneda);
			Assert.Equal(2, juego.GetComponent<ControlEscenario>().proximasSeccionesBorrar.Count);
		}
	}

	[Fact]
	public void SinServidorQuedanLosValoresPorDefecto()
	{
		using (var s = new Sesion())
		{
			s.Servidor.PuntosPorMuro = 30;
			// With the server stopped, the 30 set above must not arrive: the run keeps 10 points
			// per wall and a coin chance of 0.4.
			s.Servidor.Detener();
			s.Jugar();
			Assert.Equal(10, Juego().valorMuroPunto);
			Assert.Equal(0.4f, Juego().GetComponent<ControlEscenario>().probabilidadMoneda);
		}
	}

	[Fact]
	public void UnMuroLlegaConLaSeccion_YPasarloCuentaYTraeOtro()
	{
		using (var s = new Sesion())
		{
			s.Jugar();
			// The platform touching a section's start trigger is what brings the first wall in
			// this test.
			s.Correr("contact Plataforma TriggerInicioSeccion");
			Muro muro = Object.FindObjectOfType<Muro>();
			Assert.NotNull(muro);
			Assert.Equal(3, Muro.Muros.Length);
			Assert.Equal(3, muro.indiceMuros.Count);
			// Touching Respawn counts as passing: the count becomes 1, the old wall is destroyed
			// (a destroyed Unity object converts to false) and a new wall is found.
			s.Correr("contact Muro Respawn");
			Assert.Equal(1, Juego().NumMurosPasados());
			Assert.False(muro);
			Assert.NotNull(Object.FindObjectOfType<Muro>());

			// Contact with BaseJugador plays pasoMuro and switches the new wall to the
			// Transparente shader, whose _echoAlpha must be between 0.1 and 0.9 half a second
			// later.
			string paso = s.Correr("contact Muro BaseJugador");
			Assert.Contains("Sound: pasoMuro", paso);
			Renderer r = Object.FindObjectOfType<Muro>().GetComponent<Renderer>();
			Assert.Equal("Transparente", r.material.shader.name);
			s.Correr("wait 0.5");
			Assert.InRange(r.material.GetFloat("_echoAlpha"), 0.1f, 0.9f);
		}
	}

	[Fact]
	public void LosNivelesFijosAvanzanPorSusMuros_YLosAleatoriosAceleranHastaSiete()
	{
		using (var s = new Sesion())
		{
			s.Jugar();
			Juego juego = Juego();
			s.Correr("contact Plataforma TriggerInicioSeccion");
			// Level 0 lasts three walls: two passes leave numNivelActual at 0, and the third moves
			// it to 1 at that level's speed.
			s.Correr("contact Muro Respawn", "contact Muro Respawn");
			Assert.Equal(0, juego.numNivelActual);
			s.Correr("contact Muro Respawn");
			Assert.Equal(1, juego.numNivelActual);
			Assert.Equal(juego.niveles[1].velocidad, juego.plataforma._velocidadPlataforma);
			// After 21 more walls, 24 in all, the run reaches level 8 and stays there for the next
			// 25 while the speed climbs to about 7; the passed count is 3 + 21 + 25 = 49.
			for (int i = 0; i < 21; i++) s.Correr("contact Muro Respawn");
			Assert.Equal(8, juego.numNivelActual);
			for (int i = 0; i < 25; i++) s.Correr("contact Muro Respawn");
			Assert.Equal(8, juego.numNivelActual);
			Assert.InRange(juego.plataforma._velocidadPlataforma, 7f, 7.1f);
			Assert.Equal(49, juego.NumMurosPasados());

			// A new run starts the random level again from its own speed.
			s.Correr("click MenuJuego ClicPausa", "click MenuJuego ClicRetry", "wait 0.2", "contact Plataforma TriggerInicioSeccion nearest");
			for (int i = 0; i < 25; i++) s.Correr("contact Muro Respawn");
			Assert.Equal(8, juego.numNivelActual);
			// The speed must be near 5.1 rather than the 7 reached above, so none of the earlier
			// climb carries over.
			Assert.InRange(juego.plataforma._velocidadPlataforma, 5.05f, 5.15f);
		}
	}

	[Fact]
	public void ChocarGastaUnaVida_YLaCuentaRegresivaTerminaEnDerrota()
	{
		using (var s = new Sesion())
		{
			s.Jugar();
			Juego juego = Juego();
			s.Correr("contact Plataforma TriggerInicioSeccion");
			// Hitting a wall as Player plays perder, takes one of the two lives, drops a ragdoll
			// and opens PanelSaveMe.
			string choque = s.Correr("contact Muro Player", "screen");
			Assert.Contains("Sound: perder", choque);
			Assert.Equal(1, juego.adminItems.itemVidas.cantidad);
			Assert.NotNull(GameObject.Find("Ragdoll(Clone)"));
			Assert.True(GameObject.Find("PanelSaveMe"));
			// The save-me countdown: after 1 s the SaveMe2 sprite shows and the run is not yet
			// lost; after 3 s in all it ends in defeat.
			s.Correr("wait 1");
			Assert.Contains("Sprite SaveMe2", s.Correr("screen"));
			Assert.False(juego.EstaEstadoPerdio());
			s.Correr("wait 2");
			Assert.True(juego.EstaEstadoPerdio());
		}
	}

	[Fact]
	public void GastarVidaTraeOtroJugadorYOtroMuro_YSinVidasSePierdeEnseguida()
	{
		using (var s = new Sesion())
		{
			s.Jugar();
			Juego juego = Juego();
			// Spending a life 0.5 s after the crash resumes play with a new player and no wall,
			// and a wall returns within 2.1 s.
			s.Correr("contact Plataforma TriggerInicioSeccion", "contact Muro Player", "wait 0.5", "click MenuJuego GastarVida");
			Assert.True(juego.EstaEstadoJugando());
			Assert.NotNull(juego.jugadorActual);
			Assert.Null(Object.FindObjectOfType<Muro>());
			s.Correr("wait 2.1");
			Assert.NotNull(Object.FindObjectOfType<Muro>());
			// Once that life is spent, the next crash plays gameOver and the run is lost at once.
			string fin = s.Correr("contact Muro Player");
			Assert.Contains("Sound: gameOver", fin);
			Assert.True(juego.EstaEstadoPerdio());
		}
	}

	[Fact]
	public void LaDerrotaSumaLosPuntos_LosMandaAlServidor_YMuestraElPanel()
	{
		using (var s = new Sesion())
		{
			// The nickname Ana is set through the options menu before the run, so the score sent
			// to the server carries that name.
			s.Correr("click MenuPrincipal ClicOpciones", "click MenuOpciones ClicPanelSession", "type InputNickname Ana", "click MenuOpciones CambioNickName");
			s.Jugar();
			Juego juego = Juego();
			// With one life left, the first crash ends the run directly.
			juego.adminItems.itemVidas.cantidad = 1;
			s.Correr("contact Plataforma TriggerInicioSeccion", "contact Muro Respawn", "contact Muro Respawn");
			string fin = s.Correr("contact Muro Player", "screen");
			// Two walls worth 10 each give 20, and the server table then reads Ana:20&; an ad
			// request is logged and no continue button is offered.
			Assert.Contains("Label LabelNumeroMuros: You reached  2  walls", fin);
			Assert.Contains("Label LabelPuntos: 20", fin);
			Assert.Contains("RevMob: would show a fullscreen ad", fin);
			Assert.DoesNotContain("BtnContinuar", fin);
			Assert.Equal("Ana:20&", s.Servidor.TablaPuntajes());

			// Retry resets the passed-wall count to 0, and ClicMenu then returns to scene index 0.
			s.Correr("click MenuJuego ClicRetry", "wait 0.2");
			Assert.True(juego.EstaEstadoJugando());
			Assert.Equal(0, juego.NumMurosPasados());
			s.Correr("click MenuJuego ClicMenu", "wait 0.1");
			Assert.Equal(0, Application.loadedLevel);
		}
	}

	[Fact]
	public void LosPoderesGastanUnItem_YNoSirvenSinItemsNiFueraDelJuego()
	{
		using (var s = new Sesion())
		{
			s.Jugar();
			Juego juego = Juego();
			AdministradorItems admin = juego.adminItems;
			// A power clicked while paused does nothing: after continuing, the slow-time count is
			// still 1.
			s.Correr("click MenuJuego ClicPausa", "click MenuJuego Clic_TiempoLento", "click MenuJuego ClicContinuar");
			Assert.Equal(1, admin.itemTiempoLento.cantidad);

			// Used during play, the power spends the item (the label shows 0) and sets the speed
			// to 0.5, and after 4.6 s the level's speed is back.
			s.Correr("click MenuJuego Clic_TiempoLento");
			Assert.Equal(0.5f, juego.plataforma._velocidadPlataforma);
			Assert.Equal("0", admin.itemTiempoLento.texto[0].text);
			s.Correr("wait 4.6");
			Assert.Equal(juego.niveles[0].velocidad, juego.plataforma._velocidadPlataforma);

			Renderer cuerpo = juego.referenciasJugador.rendererJugador;
			// Invisibility swaps the body material, and a crash meanwhile costs no life (still 2);
			// 2.9 s later the normal material returns.
			s.Correr("click MenuJuego Clic_Invisibilidad");
			Assert.Same(juego.materialInvisibilidadPersonaje, cuerpo.material);
			s.Correr("contact Plataforma TriggerInicioSeccion", "contact Muro Player");
			Assert.Equal(2, admin.itemVidas.cantidad);
			s.Correr("wait 2.9");
			Assert.Same(juego.materialNormalPersonaje, cuerpo.material);

			// Two clicks fire only one missile, because the first spends the only rocket item.
			s.Correr("click MenuJuego Clic_Cohete", "click MenuJuego Clic_Cohete");
			Assert.Single(Anfitrion.Buscar("Misil(Clone)"));
			Assert.Equal(0, admin.itemCohetes.cantidad);
			// The missile hitting the wall starts its _SliceAmount dissolve, and 1.1 s later the
			// wall counts as passed.
			s.Correr("contact Misil Muro");
			Muro muro = Object.FindObjectOfType<Muro>();
			Assert.InRange(muro.GetComponent<Renderer>().material.GetFloat("_SliceAmount"), 0.01f, 0.5f);
			s.Correr("wait 1.1");
			Assert.Equal(1, juego.NumMurosPasados());
		}
	}

	[Fact]
	public void LosBotonesDelHudYAcelerarResponden()
	{
		using (var s = new Sesion())
		{
			s.Jugar();
			Juego juego = Juego();
			// A tap at screen point (60, 300) lands on the slow-time control and drops the speed
			// to 0.5.
			s.Correr("tap 60 300");
			Assert.Equal(0.5f, juego.plataforma._velocidadPlataforma);
			// Holding at (700, 150) accelerates; Presiono_Acelerar keeps acceleration on and
			// OnHoverOut_Acelerar turns it off.
			s.Correr("down 700 150");
			Assert.True(juego.plataforma.acelerando);
			s.Correr("up 700 150", "click MenuJuego Presiono_Acelerar");
			Assert.True(juego.plataforma.acelerando);
			s.Correr("click MenuJuego OnHoverOut_Acelerar");
			Assert.False(juego.plataforma.acelerando);
			// Pressing the accelerator and releasing far away at (300, 700) also leaves acelerando
			// false.
			s.Correr("down 720 150", "up 300 700");
			Assert.False(juego.plataforma.acelerando);
			// A tap at (700, 1200) pauses and draws an IMGUI menu with a Continue button.
			string menu = s.Correr("tap 700 1200", "screen");
			Assert.True(juego.EstaEstadoPausado());
			Assert.Contains("IMGUI Button: Continue", menu);
		}
	}

	[Fact]
	public void LaPausaDetieneElJuego_YContinuarLoReanuda()
	{
		using (var s = new Sesion())
		{
			s.Jugar();
			Juego juego = Juego();
			// Pausing after one wall shows the count, disables the player's collision object and
			// freezes the platform's z for a second; continuing moves the platform again and
			// re-enables collision.
			s.Correr("contact Plataforma TriggerInicioSeccion", "contact Muro Respawn");
			string pausa = s.Correr("click MenuJuego ClicPausa", "screen");
			Assert.Contains("Label LabelNumeroMuros: You reached  1  walls", pausa);
			Assert.False(juego.referenciasJugador.objetoColision.activeSelf);
			float z = juego.plataforma.transform.position.z;
			s.Correr("wait 1");
			Assert.Equal(z, juego.plataforma.transform.position.z);
			s.Correr("click MenuJuego ClicContinuar", "wait 0.5");
			Assert.True(juego.plataforma.transform.position.z > z);
			Assert.True(juego.referenciasJugador.objetoColision.activeSelf);
			// Scores, opened from the pause menu, shows the rank table.
			string puntajes = s.Correr("click MenuJuego ClicPausa", "click MenuJuego ClicScores", "screen");
			Assert.Contains("Label TituloRank: Rank", puntajes);
		}
	}

	[Fact]
	public void UnItemGiraSeRecogeYVuelaAlHud()
	{
		using (var s = new Sesion())
		{
			s.Jugar();
			Juego juego = Juego();
			// The coin is created by hand in front of the platform and given the Juego its trigger
			// reports to.
			GameObject moneda = (GameObject)Object.Instantiate(juego.adminItems.itemMoneda.prefabItem, juego.plataforma.transform.position + Vector3.forward * 5, Quaternion.identity);
			moneda.GetComponent<TriggerItem>().juego = juego;
			Quaternion antes = moneda.transform.rotation;
			s.Correr("wait 0.2");
			Assert.NotEqual(antes, moneda.transform.rotation);
			// The first contact plays moneda, raises the count to 2 and disables the collider, so
			// a second contact adds nothing; 3 s later the coin is destroyed.
			string recogida = s.Correr("contact Moneda Player");
			Assert.Contains("Sound: moneda", recogida);
			Assert.Equal(2, juego.adminItems.itemMoneda.cantidad);
			Assert.False(moneda.collider.enabled);
			s.Correr("contact Moneda Player");
			Assert.Equal(2, juego.adminItems.itemMoneda.cantidad);
			s.Correr("wait 3");
			Assert.False(moneda);
		}
	}

	[Fact]
	public void LaCabezaMiraElToque_LaCamaraSigue_YElJetPackSeEnciendeConLosPiesArriba()
	{
		using (var s = new Sesion())
		{
			s.Jugar();
			Juego juego = Juego();
			// Holding a touch at (400, 1200) makes the head look, with weight 0.4, at a point
			// above the trunk.
			s.Correr("down 400 1200");
			Assert.Equal(0.4f, juego.referenciasJugador.animator.pesoMirada);
			Assert.True(juego.referenciasJugador.animator.posicionMirada.y > juego.referenciasJugador.tronco.transform.position.y);
			s.Correr("up 400 1200");
			Transform camara = Camera.main.transform;
			// After the release, the camera stays behind the platform on z.
			Assert.True(camara.position.z < juego.plataforma.transform.position.z);

			// Swiping up on the trunk collider turns the jet pack effect on within 1 s, and 1.5 s
			// later it is off again.
			s.Correr("swipe up ColliderTronco", "wait 1");
			Assert.True(juego.referenciasJugador.jetPackEfecto.activeSelf);
			s.Correr("wait 1.5");
			Assert.False(juego.referenciasJugador.jetPackEfecto.activeSelf);
		}
	}

	[Fact]
	public void ElMenuDelHudContinuaReintentaOSalvaConUnaVida()
	{
		using (var s = new Sesion())
		{
			s.Jugar();
			Juego juego = Juego();
			juego.PausarJuego();
			// The game is paused directly, then the Hud's MostrarMenuPausa draws the IMGUI menu,
			// and 'gui Continue' presses its button to resume play.
			string menu = s.Correr("click Hud MostrarMenuPausa", "screen");
			Assert.Contains("IMGUI Button: Continue", menu);
			s.Correr("gui Continue");
			Assert.True(juego.EstaEstadoJugando());
			// After a crash, ActivarBtnSaveMe adds btnSaveMe; pressing it resumes play, and the
			// button is gone 0.1 s later.
			s.Correr("contact Plataforma TriggerInicioSeccion", "contact Muro Player", "click Hud ActivarBtnSaveMe");
			Assert.Contains("IMGUI Button: btnSaveMe", s.Correr("screen"));
			s.Correr("gui btnSaveMe");
			Assert.True(juego.EstaEstadoJugando());
			Assert.DoesNotContain("btnSaveMe", s.Correr("wait 0.1", "screen"));
			juego.PausarJuego();
			// The Scores button of the same menu shows the rank table.
			Assert.Contains("Label TituloRank: Rank", s.Correr("click Hud MostrarMenuPausa", "gui Scores", "screen"));
		}
	}
}
