/*
 * Drives a Sesion through start-up. The main menu shows its labels, and Play leads through a
 * loading bar into the Juego scene, which starts with the server's wall value and a moving
 * platform. Escape during a run opens an exit alert: Cancel resumes play and Ok ends the session.
 */
using UnityEngine;
using Xunit;

public class ArranqueTests
{
	[Fact]
	public void ElMenuAparece_YPlayLlevaAlJuegoCorriendo()
	{
		using (var s = new Sesion())
		{
			string pantalla = s.Correr("screen");
			Assert.Contains("Label BotonPlay: Play", pantalla);
			Assert.Contains("Label BotonOptions: Options", pantalla);

			s.Correr("click MenuPrincipal ClicPlay", "wait 0.1");
			// Read 0.1 s after Play, the first bar's relative width must lie between 0.01 and
			// 0.94.
			float barra = Sesion.Componente<MenuPrincipal>("MenuPrincipal").barraLoading[0].relativeSize.x;
			Assert.InRange(barra, 0.01f, 0.94f);
			Assert.Contains("Label LabelLoading: Loading", s.Correr("screen"));

			// Set while loading is still under way, and the run must pick up 25 rather than the
			// default of 10 seen when no server runs.
			s.Servidor.PuntosPorMuro = 25;
			s.Correr("wait 2");
			Assert.Equal("Juego", Application.loadedLevelName);
			Juego juego = Sesion.Componente<Juego>("Juego");
			Assert.True(juego.EstaEstadoJugando());
			Assert.Equal(25, juego.valorMuroPunto);
			// The platform's z is sampled before and after one second of play and must grow by
			// more than one unit.
			float z = GameObject.Find("Plataforma").transform.position.z;
			s.Correr("wait 1");
			Assert.True(GameObject.Find("Plataforma").transform.position.z > z + 1);
		}
	}

	[Fact]
	public void EscapeEnElJuego_PausaCancelaYSale()
	{
		using (var s = new Sesion())
		{
			s.Jugar();
			string alerta = s.Correr("key Escape", "screen");
			Assert.Contains("Label LabelTitulo: Exit", alerta);
			Assert.Contains("Label LabelMensaje: Close the game ?", alerta);
			Assert.Contains("Label LabelCancel: Cancel", alerta);
			Juego juego = Sesion.Componente<Juego>("Juego");
			Assert.True(juego.EstaEstadoPausado());

			s.Correr("click VentanaAlerta ClickCancel");
			Assert.True(juego.EstaEstadoJugando());
			Assert.DoesNotContain("LabelTitulo", s.Correr("screen"));

			s.Correr("key Escape", "click VentanaAlerta ClickOk");
			Assert.True(s.Termino);
		}
	}
}
