/*
 * Tests drive the running game through a Sesion host. Each one opens a session, starts play with
 * Jugar, and sends scripted contact, click, wait and screen commands through Correr. It then reads
 * scene objects that Sesion.Componente finds by name. Helpers read the pending section list, count
 * children by name prefix, normalise headings and play out one full turn, so the tests can compare
 * track geometry and game state before and after each command.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The track: sections, turns, tunnel gates, obstacles and slopes, driven through the host.</summary>
public class PistaTests
{
	/// <summary>
	/// Returns the live list held by ControlEscenario, not a copy, so a test that needs the earlier
	/// contents must snapshot it with ToList.
	/// </summary>
	static List<GameObject> Piezas() { return Sesion.Componente<ControlEscenario>("Juego").proximasSeccionesBorrar; }

	/// <summary>
	/// Only direct children are counted, and a prefix match means "Poste" also counts
	/// "Poste(Clone)".
	/// </summary>
	static int Hijos(GameObject go, string nombre)
	{
		int n = 0;
		for (int i = 0; i < go.transform.childCount; i++)
			if (go.transform.GetChild(i).name.StartsWith(nombre)) n++;
		return n;
	}

	/// <summary>
	/// Rounds before wrapping so float noise and negative angles compare equal: -270 gives 90, and
	/// 359.7 rounds to 360 and gives 0.
	/// </summary>
	static float Angulo(float grados) { return Mathf.Repeat(System.MathF.Round(grados), 360); }

	/// <summary>The platform enters the next section's start, then its end, and the turn plays out.</summary>
	static void Vuelta(Sesion s)
	{
		// The wait of 2 s is longer than the 1.8 s turn at base speed, so the turn has finished
		// before the caller goes on.
		s.Correr("contact Plataforma TriggerInicioSeccion nearest", "contact Plataforma TriggerFinSeccion nearest", "wait 2");
	}

	[Fact]
	public void Seccion_ElInicioPoneRectaYCurvaAlFinalDeLaPista()
	{
		using var s = new Sesion();
		s.Jugar();
		Assert.Equal(2, Piezas().Count);
		// Captured before the trigger so the new straight can be checked against where the track
		// used to end.
		Transform salida = Piezas()[1].transform.FindChild("PuntoFinal");

		s.Correr("contact Plataforma TriggerInicioSeccion");
		List<GameObject> piezas = Piezas();
		Assert.Equal(4, piezas.Count);
		GameObject recta = piezas[2];
		Assert.Equal("SeccionRecta(Clone)", recta.name);
		Assert.StartsWith("Curva", piezas[3].name);
		Assert.True(Vector3.Distance(salida.position, recta.transform.position) < 0.01f);
		Assert.Equal(Angulo(salida.eulerAngles.y), Angulo(recta.transform.eulerAngles.y));
		Assert.InRange(Hijos(recta, "Poste") + Hijos(recta, "Arbol"), 3, 4);
		// After the start trigger the game still watches the oldest piece's end trigger, not one
		// on the new pieces.
		Assert.Equal(piezas[0].transform.FindChild("TriggerFinSeccion"), Sesion.Componente<Juego>("Juego").triggerFinSeccion);
	}

	[Fact]
	public void Secciones_PasilloConTunelCurvoOCiudadConEdificios_YTunelCadaTercerInicio()
	{
		using var s = new Sesion();
		s.Jugar();
		bool pasillo = false, ciudad = false;
		// After each start trigger, indices 2 and 3 hold the newly added straight and curve. Over
		// 11 turns, turns 3, 6 and 9 must carry a tunnel gate.
		for (int vuelta = 1; vuelta <= 11; vuelta++)
		{
			s.Correr("contact Plataforma TriggerInicioSeccion nearest");
			GameObject recta = Piezas()[2], curva = Piezas()[3];
			if (Hijos(recta, "TunelPasillo") == 1)
			{
				pasillo = true;
				Assert.Equal(1, Hijos(curva, "TunelCurva"));
				Assert.Equal(0, Hijos(curva, "finCalle"));
				Assert.Equal(0, Hijos(recta, "Edificio"));
			}
			else
			{
				ciudad = true;
				Assert.Equal(1, Hijos(recta, "Piso"));
				Assert.Equal(16, Hijos(recta, "Edificio"));
				Assert.Equal(3, Hijos(curva, "finCalle"));
				Assert.Equal(0, Hijos(curva, "TunelCurva"));
			}
			Assert.Equal(vuelta % 3 == 0 ? 1 : 0, Hijos(recta, "Tunel(Clone)"));
			s.Correr("contact Plataforma TriggerFinSeccion nearest", "wait 2");
			// Each turn ends on the new straight's middle line, however many came before.
			Assert.InRange(recta.transform.InverseTransformPoint(Sesion.Componente<Plataforma>("Plataforma").transform.position).x, -0.1f, 0.1f);
		}
		// Both layouts must have come up at least once in the 11 turns.
		Assert.True(pasillo && ciudad);
	}

	[Fact]
	public void Giro_ElFinalGiraLaPlataformaYBorraLasDosPiezasMasViejas()
	{
		using var s = new Sesion();
		s.Jugar();
		s.Correr("contact Plataforma TriggerInicioSeccion");
		List<GameObject> antes = Piezas().ToList();
		// A prop on the oldest piece is kept to show it is destroyed together with its piece.
		Transform prop = antes[0].transform.FindChild("Poste(Clone)") ?? antes[0].transform.FindChild("Arbol(Clone)");
		Transform salida = antes[1].transform.FindChild("PuntoFinal");
		Vector3 fin = salida.position;
		float rumbo = Angulo(salida.eulerAngles.y);
		Plataforma plataforma = Sesion.Componente<Plataforma>("Plataforma");

		// A second touch of the start trigger turns nothing.
		s.Correr("contact Plataforma TriggerInicioSeccion nearest");
		Assert.False(plataforma._girando);

		// A second touch of the same end trigger starts no second turn.
		s.Correr("contact Plataforma TriggerFinSeccion nearest", "wait 0.5", "contact Plataforma TriggerFinSeccion nearest", "wait 1.2");
		// 90 degrees at ten times the speed of 5: 1.8 s.
		Assert.True(plataforma._girando);
		// While turning, the platform hangs under "ayudanteGiro", and the old pieces are still
		// listed.
		Assert.Equal("ayudanteGiro", plataforma.transform.parent.name);
		Assert.Equal(4, Piezas().Count);

		// This makes 1.9 s after the first end contact. If the second contact at 0.5 s had
		// restarted the turn, it would still run until 2.3 s.
		s.Correr("wait 0.2");
		Assert.False(plataforma._girando);
		Assert.Null(plataforma.transform.parent);
		Assert.Equal(rumbo, Angulo(plataforma.transform.eulerAngles.y));
		Vector3 p = plataforma.transform.position;
		// Only the horizontal position is compared, within 1 unit.
		Assert.True(Vector3.Distance(new Vector3(p.x, 0, p.z), new Vector3(fin.x, 0, fin.z)) < 1);
		Assert.Equal(antes.Skip(2), Piezas());
		// Unity's overloaded == reports destroyed objects as null.
		Assert.True(antes[0] == null && antes[1] == null && prop == null);
	}

	[Fact]
	public void Giro_ConAceleradorVaAUnTercioDelAceleradorYLuegoSigueLaPista()
	{
		using var s = new Sesion();
		s.Jugar();
		Vuelta(s);
		Plataforma plataforma = Sesion.Componente<Plataforma>("Plataforma");
		plataforma.Acelerar();
		s.Correr("contact Plataforma TriggerInicioSeccion nearest");
		Transform salida = Piezas()[1].transform.FindChild("PuntoFinal");
		Vector3 fin = salida.position;
		float rumbo = Angulo(salida.eulerAngles.y);
		// 90 degrees at 25 / 3 * 10: about 1.1 s.
		s.Correr("contact Plataforma TriggerFinSeccion nearest", "wait 1.2");
		Assert.False(plataforma._girando);
		Assert.Equal(rumbo, Angulo(plataforma.transform.eulerAngles.y));
		// Once the old pieces are gone, the new straight sits exactly at the previous end point.
		Assert.Equal(2, Piezas().Count);
		Assert.Equal(fin, Piezas()[0].transform.position);
	}

	[Fact]
	public void Tunel_LaCompuertaPasaAlCieloSiguienteYAbreLasPuertas()
	{
		using var s = new Sesion();
		s.Jugar();
		Assert.Equal("Cielo Dia", RenderSettings.skybox.name);
		Vuelta(s);
		Vuelta(s);
		// The third start trigger is the one that carries a tunnel gate.
		s.Correr("contact Plataforma TriggerInicioSeccion nearest");
		Transform tunel = Piezas()[2].transform.FindChild("Tunel(Clone)");
		Transform puerta1 = tunel.FindChild("Compuerta1"), puerta2 = tunel.FindChild("Compuerta2");

		// The inner trigger alone leaves the sky unchanged; only the initial gate trigger advances
		// it.
		s.Correr("contact Plataforma TriggerCompuerta2");
		Assert.Equal("Cielo Dia", RenderSettings.skybox.name);
		s.Correr("contact Plataforma TrigerInicialCompuerta", "wait 1");
		Assert.Equal("Cielo Tarde", RenderSettings.skybox.name);
		// After 1 s the first door is partway between closed and fully open.
		Assert.InRange(puerta1.localPosition.x, -7.4f, -2.6f);
		s.Correr("wait 9.2");
		// By 10.2 s both doors rest at their open positions, to two decimals.
		Assert.Equal(-7.5f, puerta1.localPosition.x, 2);
		Assert.Equal(7.5f, puerta2.localPosition.x, 2);

		// Each touch of TriggerCompuerta1 moves the sky one step on, and Noche wraps back to Dia.
		s.Correr("contact Plataforma TriggerCompuerta1");
		Assert.Equal("Cielo Noche", RenderSettings.skybox.name);
		s.Correr("contact Plataforma TriggerCompuerta1");
		Assert.Equal("Cielo Dia", RenderSettings.skybox.name);
	}

	static GameObject Obstaculo(int indice)
	{
		Juego juego = Sesion.Componente<Juego>("Juego");
		Transform p = juego.plataforma.transform;
		// Placed 1 unit above the platform, with the platform's rotation.
		GameObject obstaculo = (GameObject)Object.Instantiate(juego.prefabObstaculos[indice], p.position + new Vector3(0, 1, 0), p.rotation);
		// Translate works in local space by default, so the obstacle moves 23 units along the
		// platform's heading.
		obstaculo.transform.Translate(Vector3.forward * 23);
		return obstaculo;
	}

	[Fact]
	public void Obstaculos_GiranYBarren_ElRespawnYElMisilCuentanPaso_ElJugadorChoca()
	{
		using var s = new Sesion();
		s.Jugar();
		Juego juego = Sesion.Componente<Juego>("Juego");
		GameObject ventilador = Obstaculo(0), sierra = Obstaculo(1);
		s.Correr("wait 0.1");
		Ventilador aspas = Sesion.Componente<Ventilador>("Aspas");
		Transform hoja = Sesion.Componente<Transform>("ModeloSierra");
		float giro = aspas.transform.eulerAngles.z, x = hoja.position.x;
		s.Correr("wait 0.5");
		// Repeat handles wrap past 360; 0.5 s at velocidadRot degrees per second, with 1 degree of
		// tolerance.
		Assert.InRange(Mathf.Repeat(aspas.transform.eulerAngles.z - giro, 360), aspas.velocidadRot * 0.5f - 1, aspas.velocidadRot * 0.5f + 1);
		Assert.NotEqual(x, hoja.position.x);
		// The saw blade moves sideways but stays within ±10 on x.
		Assert.InRange(hoja.position.x, -10.01f, 10.01f);

		// A Respawn contact counts a passed wall and destroys the fan.
		s.Correr("contact Respawn Aspas");
		Assert.Equal(1, juego.NumMurosPasados());
		Assert.True(ventilador == null);

		s.Correr("click Robot LanzarMisil");
		GameObject misil = GameObject.FindWithTag("Misil");
		// A missile hit plays the explosion sound, counts a second pass and destroys both the saw
		// and the missile.
		Assert.Contains("Sound: explosion", s.Correr("contact Misil Hoja"));
		Assert.Equal(2, juego.NumMurosPasados());
		Assert.True(sierra == null && misil == null);

		Obstaculo(1);
		// Touching the player ends the playing state, stops the platform and shows the Save me
		// label.
		s.Correr("wait 0.1", "contact Player Hoja");
		Assert.False(juego.EstaEstadoJugando());
		Assert.Equal(0, juego.plataforma._velocidadPlataforma);
		Assert.Contains("Label LabelSaveMe: Save me", s.Correr("screen"));
	}

	[Fact]
	public void Obstaculos_InvisibleNoChoca_TrasChocarNoCuentaPaso_ElPrimeroDeDosNoCuenta()
	{
		using var s = new Sesion();
		s.Jugar();
		Juego juego = Sesion.Componente<Juego>("Juego");
		GameObject ventilador = Obstaculo(0);
		// Invisibility lets the player pass through the fan without losing.
		s.Correr("click Juego UtilizarInvisibilidad", "contact Player Aspas");
		Assert.True(juego.EstaEstadoJugando());

		// After 3 s invisibility has worn off, and a crash stops the later Respawn contact from
		// counting.
		s.Correr("wait 3", "contact Player Aspas", "contact Respawn Aspas");
		Assert.False(juego.EstaEstadoJugando());
		Assert.Equal(0, juego.NumMurosPasados());
		Assert.True(ventilador != null);
		// The fan is removed only a second after the crash.
		s.Correr("wait 1");
		Assert.True(ventilador == null);

		GameObject sierra = Obstaculo(1);
		s.Correr("wait 0.1");
		// A saw flagged as the first of two neither counts as passed nor is destroyed on Respawn.
		Sesion.Componente<Sierra>("Hoja").esPrimerSierraDeDos = true;
		s.Correr("contact Respawn Hoja");
		Assert.Equal(0, juego.NumMurosPasados());
		Assert.True(sierra != null);
	}

	[Fact]
	public void Pendiente_SubirYBajarLlevanLaPlataforma5ArribaYAbajoASuVelocidad()
	{
		using var s = new Sesion();
		s.Jugar();
		Plataforma plataforma = Sesion.Componente<Plataforma>("Plataforma");
		Assert.Equal(5, plataforma._velocidadPlataforma);
		// Climbing 5 units at speed 5 takes 1 s, so at 0.5 s the height is near 2.5.
		string salida = s.Correr("click Plataforma Subir", "wait 0.5");
		Assert.InRange(plataforma.transform.position.y, 2.2f, 2.8f);
		salida += s.Correr("wait 0.6");
		Assert.Equal(5, plataforma.transform.position.y, 3);
		// Once the climb ends, the iTween component is gone, and no exception has appeared in the
		// output.
		Assert.Null(plataforma.GetComponent<iTween>());
		Assert.DoesNotContain("Exception", salida);

		// Descending takes the same 1 s, back to height 0.
		s.Correr("click Plataforma Bajar", "wait 1.1");
		Assert.Equal(0, plataforma.transform.position.y, 3);
	}
}
