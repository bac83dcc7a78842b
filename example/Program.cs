using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Arranca el juego como el reproductor de Android: opciones --ancho, --alto, --dpi (la pantalla),
/// --prefs (el archivo de PlayerPrefs), --semilla, --publicidad (la red de anuncios) y --escena
/// inventario (la escena de ejemplo del inventario en vez del menu); luego lee comandos de la
/// entrada estandar.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		int ancho = 800, alto = 1280;
		float dpi = 320;
		string prefs = "juego.prefs";
		int escena = 0;
		for(int i = 0; i + 1 < args.Length; i += 2)
		{
			switch(args[i])
			{
				case "--ancho": ancho = int.Parse(args[i + 1]); break;
				case "--alto": alto = int.Parse(args[i + 1]); break;
				case "--dpi": dpi = float.Parse(args[i + 1], CultureInfo.InvariantCulture); break;
				case "--prefs": prefs = args[i + 1]; break;
				case "--semilla": UnityEngine.Random.seed = int.Parse(args[i + 1]); break;
				case "--escena": escena = args[i + 1] == "inventario" ? 2 : 0; break;
				case "--publicidad": Opciones.redPublicidad = (Publicidad.RedPublicidad)Enum.Parse(typeof(Publicidad.RedPublicidad), args[i + 1]); break;
			}
		}
		Anfitrion anfitrion = new Anfitrion();
		anfitrion.Iniciar(ancho, alto, dpi, prefs, escena);
		string linea;
		while(!anfitrion.Termino && (linea = Console.ReadLine()) != null)
		{
			anfitrion.Ejecutar(linea);
		}
		anfitrion.Terminar();
		return 0;
	}
}
