using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the host as a player would and drives it with its commands; collects what it prints.</summary>
public sealed class Sesion : IDisposable
{
	public readonly string prefs;
	Anfitrion anfitrion;
	StringWriter salida;

	public Sesion(int ancho = 800, int alto = 1280, float dpi = 320, string prefs = null)
	{
		this.prefs = prefs ?? Path.Combine(Path.GetTempPath(), "prueba-" + Guid.NewGuid().ToString("N") + ".prefs");
		GoogleIAB.Reiniciar();
		GooglePlayGames.PlayGamesPlatform.Reiniciar();
		GooglePlayGames.Android.AndroidClient.Reiniciar();
		UnityEngine.Random.seed = 7;
		Iniciar(ancho, alto, dpi);
	}

	void Iniciar(int ancho, int alto, float dpi)
	{
		salida = new StringWriter();
		EngineHost.Output = salida;
		anfitrion = new Anfitrion();
		anfitrion.Iniciar(ancho, alto, dpi, prefs);
	}

	/// <summary>Ends the program and starts it again on the same saved data.</summary>
	public void Reiniciar(int ancho = 800, int alto = 1280, float dpi = 320, Action entreUnoYOtro = null)
	{
		anfitrion.Terminar();
		if (entreUnoYOtro != null) entreUnoYOtro();
		GooglePlayGames.PlayGamesPlatform.Reiniciar();
		Iniciar(ancho, alto, dpi);
	}

	/// <summary>Runs the commands, one a line, and returns what they printed.</summary>
	public string Correr(params string[] comandos)
	{
		salida.GetStringBuilder().Clear();
		foreach (string c in comandos) anfitrion.Ejecutar(c);
		return salida.ToString();
	}

	public ServidorWeb Servidor { get { return anfitrion.servidor; } }
	public bool Termino { get { return anfitrion.Termino; } }

	public static T Componente<T>(string objeto) where T : Component
	{
		return Anfitrion.Buscar(objeto).Select(g => g.GetComponent<T>()).First(c => c != null);
	}

	/// <summary>From the menu to a running game.</summary>
	public string Jugar()
	{
		return Correr("click MenuPrincipal ClicPlay", "wait 1");
	}

	public void Dispose()
	{
		anfitrion.Terminar();
		EngineHost.Output = Console.Out;
		if (File.Exists(prefs)) File.Delete(prefs);
	}
}
