/*
 * Drives the player's body through a Sesion by feeding it scripted touch commands with Correr
 * ("swipe", "click", "drag", "tap", "down"/"up", "contact", "wait"). It then reads back the
 * Jugador, BaseJugador, Ik and Tutorial components and the Animator. Each test opens a fresh
 * Sesion and calls Jugar to start a run. Waits let clips and transitions finish before a pose is
 * checked. Correr returns the host's log text, which the tests search for sounds and error
 * messages. Ik.OnLockParte handlers are always removed in finally blocks so they don't stay
 * subscribed after the test.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The player's body: poses, shot, lanes, limbs and the tutorial, driven by the host's touches.</summary>
public class CuerpoTests
{
	/// <summary>
	/// Looks up the Jugador on the object named "Robot"; it is only meaningful after Jugar has
	/// started a run.
	/// </summary>
	static Jugador Jugador() { return Sesion.Componente<Jugador>("Robot"); }

	/// <summary>
	/// Turns a world point into the "x y" screen text that drag, tap and down commands take. The
	/// invariant culture keeps the decimal point a dot, so a coordinate prints as "412.5 300" and
	/// never "412,5 300" on a comma-decimal locale.
	/// </summary>
	static string EnPantalla(Vector3 mundo)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(mundo);
		return p.x.ToString(CultureInfo.InvariantCulture) + " " + p.y.ToString(CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Counts literal occurrences of a string; Regex.Escape stops characters such as "." or ":"
	/// from acting as pattern syntax.
	/// </summary>
	static int Veces(string texto, string buscado) { return Regex.Matches(texto, Regex.Escape(buscado)).Count; }

	/// <summary>
	/// Counts live objects whose name matches exactly, for example "Misil(Clone)" for spawned
	/// missiles.
	/// </summary>
	static int Vivos(string nombre) { return EngineHost.Vivos().Count(g => g.name == nombre); }

	[Fact]
	public void SwipesEnElTronco_CambianLaPoseEnElAnimator()
	{
		using (var s = new Sesion())
		{
			s.Jugar();
			Jugador j = Jugador();
			Animator animator = Sesion.Componente<Animator>("Robot");
			// A swipe down on the trunk first enters the Bajando transition. Only after the 0.5 s
			// wait does it settle in Abajo, with the lower IK on and the frontal IK off.
			s.Correr("swipe down ColliderTronco");
			Assert.Equal(global::Jugador.EstadoJugador.Bajando, j.estadoJugador);
			Assert.True(animator.IsInTransition(0));
			s.Correr("wait 0.5");
			Assert.Equal(global::Jugador.EstadoJugador.Abajo, j.estadoJugador);
			Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Base.abajo"));
			Assert.True(j.ikAbajo.enabled && !j.ikFrontal.enabled);

			s.Correr("swipe up ColliderTronco", "wait 1");
			Assert.Equal(global::Jugador.EstadoJugador.Frente, j.estadoJugador);
			Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Base.frente"));
			s.Correr("swipe right ColliderTronco", "wait 0.5");
			Assert.Equal(global::Jugador.EstadoJugador.DobladoDer, j.estadoJugador);
			s.Correr("swipe left ColliderTronco", "wait 0.5");
			Assert.Equal(global::Jugador.EstadoJugador.Frente, j.estadoJugador);

			// A swipe up from Frente starts a jump. The Juego and Plataforma flags are set within
			// 0.3 s, the Salto pose follows by 0.6 s, and about 2.1 s in the body is back in
			// Frente.
			s.Correr("swipe up ColliderTronco", "wait 0.3");
			Assert.True(Sesion.Componente<Juego>("Juego").saltando);
			Assert.True(Sesion.Componente<Plataforma>("Plataforma").acelerando);
			s.Correr("wait 0.3");
			Assert.Equal(global::Jugador.EstadoJugador.Salto, j.estadoJugador);
			s.Correr("wait 1.5");
			Assert.Equal(global::Jugador.EstadoJugador.Frente, j.estadoJugador);
			Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Base.frente"));
		}
	}

	[Fact]
	public void UnMovimientoQueElEstadoNoPermite_SeAnotaYNoCambiaNada()
	{
		using (var s = new Sesion())
		{
			s.Jugar();
			Jugador j = Jugador();
			// Subir isn't a valid move from Frente, so the host only logs the message; the state
			// and the frontal IK stay as they were.
			Assert.Contains("No esta en un estado valido para la trancision", s.Correr("click Robot Subir", "wait 0.5"));
			Assert.Equal(global::Jugador.EstadoJugador.Frente, j.estadoJugador);
			Assert.True(j.ikFrontal.enabled);

			// A refused bend or straightening leaves the turned trunk's collider as the pose has it.
			GameObject girado = j.troncoJugador.colliderTroncoGirado;
			s.Correr("swipe down ColliderTronco", "wait 0.5", "click Robot DoblarDerecha");
			Assert.False(girado.activeSelf);
			// Straightening to the left from DobladoDer is refused, so the turned collider stays
			// active. The swipe left that follows restores Frente for the jump check below.
			s.Correr("swipe up ColliderTronco", "wait 1", "swipe right ColliderTronco", "wait 0.5", "click Robot EnderezarEspaldaIzquierda");
			Assert.True(girado.activeSelf);
			s.Correr("swipe left ColliderTronco", "wait 0.5");

			// During a jump no Disparar transition exists. Both errors are logged, the pose stays
			// Salto and no missile spawns.
			s.Correr("swipe up ColliderTronco", "wait 0.6");
			string salida = s.Correr("click Robot Disparar", "wait 0.4");
			Assert.Contains("No existe Transicion de estado", salida);
			Assert.Contains("Error al hacer la transicion", salida);
			Assert.Equal(global::Jugador.EstadoJugador.Salto, j.estadoJugador);
			Assert.Equal(0, Vivos("Misil(Clone)"));
		}
	}

	[Fact]
	public void Disparar_LanzaUnMisilYVuelveALaPoseQueDejo()
	{
		using (var s = new Sesion())
		{
			s.Jugar();
			Jugador j = Jugador();
			s.Correr("swipe down ColliderTronco", "wait 0.5");
			// The first Disparar only enters DisparoInicio. The second click fires, and one second
			// later exactly one missile exists and the pose is back to Abajo, the pose held before
			// shooting, with its IK on again.
			s.Correr("click Robot Disparar");
			Assert.Equal(global::Jugador.EstadoJugador.DisparoInicio, j.estadoJugador);
			s.Correr("click Robot Disparar", "wait 1");
			Assert.Equal(1, Vivos("Misil(Clone)"));
			Assert.Equal(global::Jugador.EstadoJugador.Abajo, j.estadoJugador);
			Assert.True(Sesion.Componente<Animator>("Robot").GetCurrentAnimatorStateInfo(0).IsName("Base.abajo"));
			Assert.True(j.ikAbajo.enabled);
		}
	}

	[Fact]
	public void SwipeEnLaBase_CambiaDeCarrilAlFinalDelClip()
	{
		using (var s = new Sesion())
		{
			s.Jugar();
			BaseJugador b = Sesion.Componente<BaseJugador>("BaseJugador");
			// The first swipe plays the slide sound and leaves the base in Trancision. The lane
			// only lands when the clip ends.
			Assert.Contains("Sound: deslizar", s.Correr("swipe right BaseJugador"));
			Assert.Equal(BaseJugador.PosicionBase.Trancision, b.posicionBase);
			// Two right swipes, the second one made while still in Trancision, end just one lane
			// over, at local x 3 (checked to 3 decimals). One left swipe brings the base back to
			// Centro at x 0.
			s.Correr("swipe right BaseJugador", "wait 0.5");
			Assert.Equal(BaseJugador.PosicionBase.Derecha, b.posicionBase);
			Assert.Equal(3, b.transform.localPosition.x, 3);
			s.Correr("swipe left BaseJugador", "wait 0.5");
			Assert.Equal(BaseJugador.PosicionBase.Centro, b.posicionBase);
			Assert.Equal(0, b.transform.localPosition.x, 3);
		}
	}

	[Fact]
	public void SwipeEnLaBase_SeIgnoraEnPausaYSaltando()
	{
		using (var s = new Sesion())
		{
			s.Jugar();
			BaseJugador b = Sesion.Componente<BaseJugador>("BaseJugador");
			// Pausing blocks the lane swipe. After continuing, a jump blocks it too. Once the jump
			// is over, 2 s later, the same swipe moves the base to Izquierda.
			s.Correr("click MenuJuego ClicPausa", "swipe left BaseJugador", "wait 0.5");
			Assert.Equal(BaseJugador.PosicionBase.Centro, b.posicionBase);
			s.Correr("click MenuJuego ClicContinuar", "swipe up ColliderTronco", "swipe left BaseJugador", "wait 0.5");
			Assert.Equal(BaseJugador.PosicionBase.Centro, b.posicionBase);
			s.Correr("wait 2", "swipe left BaseJugador", "wait 0.5");
			Assert.Equal(BaseJugador.PosicionBase.Izquierda, b.posicionBase);
		}
	}

	[Fact]
	public void ArrastrarUnaPierna_LaLlevaAlPuntoMasCercanoYLaFija()
	{
		using (var s = new Sesion())
		{
			s.Jugar();
			Extremidad pierna = Jugador().ikFrontal.listaExtremidades[2];
			List<int> fijadas = new List<int>();
			// Records the nearest-collider index of every lock. The last one must be 2, the point
			// the leg was dragged onto, and the IK goal bone must end within 0.01 of it.
			Ik.EventoLockParte anotar = e => fijadas.Add(e.indiceColliderCercano);
			Ik.OnLockParte += anotar;
			try
			{
				// The drag is made on ColliderPiernaDerIkFrontal and is checked against limb 2 of
				// the frontal IK list.
				s.Correr("drag ColliderPiernaDerIkFrontal " + EnPantalla(pierna.colliderPuntos[2].position), "wait 0.5");
			}
			finally { Ik.OnLockParte -= anotar; }
			Assert.Equal(2, fijadas.Last());
			Assert.True(Vector3.Distance(pierna.ikGoal.hueso.position, pierna.colliderPuntos[2].position) < 0.01f);
		}
	}

	[Fact]
	public void UnDedoFueraDelStencil_NoArrastraLaExtremidad()
	{
		using (var s = new Sesion())
		{
			s.Jugar();
			Extremidad brazo = Jugador().ikFrontal.listaExtremidades[1];
			string centro = EnPantalla(brazo.colliderGo.collider.bounds.center);
			string y = centro.Split(' ')[1];
			// Pressing on the arm's center and releasing at x 40 on the same row ends outside the
			// stencil, so the arm stays at point 0. Releasing at x 100 instead moves it to a
			// nearest point above 0.
			s.Correr("down " + centro, "up 40 " + y, "wait 0.5");
			Assert.True(Vector3.Distance(brazo.ikGoal.hueso.position, brazo.colliderPuntos[0].position) < 0.01f);
			s.Correr("down " + centro, "up 100 " + y, "wait 0.5");
			Assert.True(brazo.indiceColliderCercano > 0);
			Assert.True(Vector3.Distance(brazo.ikGoal.hueso.position, brazo.colliderPuntos[brazo.indiceColliderCercano].position) < 0.01f);
			// A press and release from (100, 300) to (100, 900) that touches no limb must not log
			// an exception.
			Assert.DoesNotContain("Exception", s.Correr("down 100 300", "up 100 900", "wait 0.5"));
		}
	}

	[Fact]
	public void TocarYSoltar_LlegaAlJuegoComoToqueYComoSwipe()
	{
		using (var s = new Sesion())
		{
			s.Jugar();
			Jugador j = Jugador();
			Extremidad brazo = j.ikFrontal.listaExtremidades[1];
			int fijadas = 0;
			Ik.EventoLockParte anotar = e => fijadas++;
			Ik.OnLockParte += anotar;
			// A tap on the arm counts as one touch: exactly one lock fires and the arm leaves
			// animation control.
			try { s.Correr("tap " + EnPantalla(brazo.colliderGo.collider.bounds.center), "wait 0.5"); }
			finally { Ik.OnLockParte -= anotar; }
			Assert.Equal(1, fijadas);
			Assert.False(brazo.usarAnimacion);

			Vector3 tronco = Camera.main.WorldToScreenPoint(j.troncoJugador.colliderTronco.collider.bounds.center);
			// A press on the trunk and a release 100 px higher arrive as a swipe up, so the jump
			// (Saltando) starts with no wait.
			s.Correr("down " + tronco.x + " " + tronco.y, "up " + tronco.x + " " + (tronco.y + 100));
			Assert.Equal(global::Jugador.EstadoJugador.Saltando, j.estadoJugador);
		}
	}

	[Fact]
	public void Tutorial_MuestraElMovimientoYSeGuardaAlCumplirlo()
	{
		using (var s = new Sesion())
		{
			s.Jugar();
			// Entering the first section without a saved tutorial flag spawns TutorialNulo(Clone)
			// for MoverBrazoDer and plays the slide hint sound. The guide is placed within 0.1 of
			// the arm collider point chosen by numeroEjercicio.
			string salida = s.Correr("contact Plataforma TriggerInicioSeccion", "wait 1.2");
			Assert.Contains("Sound: tutorialDeslizar", salida);
			Tutorial guia = Sesion.Componente<Tutorial>("TutorialNulo(Clone)");
			Assert.Equal(ManejadorTutorial.TipoTutorial.MoverBrazoDer, guia.tipoTutorial);
			Extremidad brazo = Jugador().ikFrontal.listaExtremidades[0];
			Transform meta = brazo.colliderPuntos[guia.numeroEjercicio];
			Assert.True(Vector3.Distance(guia.transform.position, meta.position) < 0.1f);

			// Dragging the arm onto that point completes the exercise. The validation sound plays,
			// the "tutorialRealizado0" pref becomes 1, and the guide is destroyed, so Unity's bool
			// check on it is false.
			salida = s.Correr("drag ColliderBrazoDerIkFrontal " + EnPantalla(meta.position), "wait 0.5");
			Assert.Contains("Sound: tutorialValidar", salida);
			Assert.Equal(1, PlayerPrefs.GetInt("tutorialRealizado0"));
			Assert.False(guia);

			// After a restart the saved flag stops the tutorial from appearing.
			s.Reiniciar();
			s.Jugar();
			Assert.DoesNotContain("tutorialDeslizar", s.Correr("contact Plataforma TriggerInicioSeccion", "wait 1.2"));
			Assert.Equal(0, Vivos("TutorialNulo(Clone)"));
		}
	}

	[Fact]
	public void Tutorial_SeRepiteTresVecesYLaPausaLoEsconde()
	{
		using (var s = new Sesion())
		{
			s.Jugar();
			string salida = s.Correr("contact Plataforma TriggerInicioSeccion", "wait 1");
			GameObject guia = GameObject.Find("TutorialNulo(Clone)");
			// Pausing hides the guide and holds its repeat: 3 s in pause add no hint. After
			// continuing, 8 s bring the total to three hints. The guide is then removed, and the
			// pref is never set.
			salida += s.Correr("click MenuJuego ClicPausa");
			Assert.False(guia.activeSelf);
			salida += s.Correr("wait 3");
			Assert.Equal(1, Veces(salida, "Sound: tutorialDeslizar"));
			salida += s.Correr("click MenuJuego ClicContinuar");
			Assert.True(guia.activeSelf);
			salida += s.Correr("wait 8");
			Assert.Equal(3, Veces(salida, "Sound: tutorialDeslizar"));
			Assert.False(guia);
			Assert.Equal(0, PlayerPrefs.GetInt("tutorialRealizado0"));
		}
	}

	[Fact]
	public void TutorialEncadenado_PasaAlSiguienteEjercicio()
	{
		using (var s = new Sesion())
		{
			s.Jugar();
			// A chained launch. Completing the jump exercise spawns TutorialBajar(Clone) instead
			// of the plain guide, and completing that one spawns TutorialLevantar(Clone).
			Sesion.Componente<ManejadorTutorial>("ManejadorTutorial").LanzarTutorial(ManejadorTutorial.TipoTutorial.Saltar, 0, 3, true);
			s.Correr("wait 0.6", "swipe up ColliderTronco", "wait 0.5");
			Tutorial siguiente = Sesion.Componente<Tutorial>("TutorialBajar(Clone)");
			Assert.Equal(ManejadorTutorial.TipoTutorial.Bajar, siguiente.tipoTutorial);
			Assert.Equal(0, Vivos("TutorialNulo(Clone)"));
			s.Correr("wait 1.5", "swipe down ColliderTronco", "wait 0.5");
			Assert.False(siguiente);
			Assert.Equal(ManejadorTutorial.TipoTutorial.Levantar, Sesion.Componente<Tutorial>("TutorialLevantar(Clone)").tipoTutorial);
		}
	}
}
