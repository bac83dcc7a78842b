// Stand-in for the game's web server: a small HTTP server on 127.0.0.1 serving the three addresses the
// game calls (game values, score table, score save) from its own settings and the scores sent to it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class ServidorWeb : IDisposable
{
	/// <summary>Where the engine's WWW sends the code's *.example hosts.</summary>
	public const string VariableUrl = "GAME_SERVER_URL";
	public const string VariablePuntosPorMuro = "GAME_POINTS_PER_WALL";
	public const string VariableProbabilidadMoneda = "GAME_COIN_CHANCE";
	public const string VariableProbabilidadPowerUp = "GAME_POWERUP_CHANCE";

	readonly object candado = new object();
	readonly Dictionary<string, int> puntajes = new Dictionary<string, int>();
	HttpListener escucha;
	Thread hilo;

	/// <summary>Answers of /juego/valoresJuego.php, read from the environment when the server is made.</summary>
	public int PuntosPorMuro { get; set; }
	public float ProbabilidadMoneda { get; set; }
	public float ProbabilidadPowerUp { get; set; }

	/// <summary>"http://127.0.0.1:PORT/" while running, else null.</summary>
	public string UrlBase { get; private set; }

	public ServidorWeb()
	{
		PuntosPorMuro = (int)Ajuste(VariablePuntosPorMuro, 10);
		ProbabilidadMoneda = (float)Ajuste(VariableProbabilidadMoneda, 0.4);
		ProbabilidadPowerUp = (float)Ajuste(VariableProbabilidadPowerUp, 0.1);
	}

	static double Ajuste(string variable, double porDefecto)
	{
		string texto = Environment.GetEnvironmentVariable(variable);
		double valor;
		if (string.IsNullOrEmpty(texto))
			return porDefecto;
		if (double.TryParse(texto, NumberStyles.Float, CultureInfo.InvariantCulture, out valor))
			return valor;
		Console.WriteLine("[ServidorWeb] " + variable + "=" + texto + " is not a number, using " + porDefecto.ToString(CultureInfo.InvariantCulture));
		return porDefecto;
	}

	/// <summary>Starts listening on a free port of 127.0.0.1, sets GAME_SERVER_URL and returns the base url.</summary>
	public string Iniciar()
	{
		lock (candado)
		{
			if (UrlBase != null)
				return UrlBase;
			for (int intento = 0; escucha == null; intento++)
			{
				string url = "http://127.0.0.1:" + PuertoLibre() + "/";
				HttpListener nueva = new HttpListener();
				nueva.Prefixes.Add(url);
				try
				{
					nueva.Start();
					escucha = nueva;
					UrlBase = url;
				}
				catch (HttpListenerException)
				{
					nueva.Close();
					if (intento >= 10)
						throw;
				}
			}
			hilo = new Thread(Atender) { IsBackground = true, Name = "ServidorWeb" };
			hilo.Start(escucha);
			Environment.SetEnvironmentVariable(VariableUrl, UrlBase);
			Console.WriteLine("[ServidorWeb] listening at " + UrlBase);
			return UrlBase;
		}
	}

	static int PuertoLibre()
	{
		TcpListener prueba = new TcpListener(IPAddress.Loopback, 0);
		prueba.Start();
		int puerto = ((IPEndPoint)prueba.LocalEndpoint).Port;
		prueba.Stop();
		return puerto;
	}

	public void Detener()
	{
		HttpListener parar;
		lock (candado)
		{
			parar = escucha;
			if (parar == null)
				return;
			if (Environment.GetEnvironmentVariable(VariableUrl) == UrlBase)
				Environment.SetEnvironmentVariable(VariableUrl, null);
			Console.WriteLine("[ServidorWeb] stopped at " + UrlBase);
			escucha = null;
			UrlBase = null;
		}
		parar.Close();
		hilo.Join(2000);
	}

	public void Dispose()
	{
		Detener();
	}

	/// <summary>Keeps the nickname's best score, as a POST to /nokabe/GuardarPuntajeNokabe.php does.</summary>
	public void GuardarPuntaje(string nickname, int puntaje)
	{
		lock (candado)
		{
			int anterior;
			if (!puntajes.TryGetValue(nickname, out anterior) || puntaje > anterior)
				puntajes[nickname] = puntaje;
		}
	}

	/// <summary>The score table "name:points&amp;name:points&amp;", best first, as /nokabe/TablaPuntajes.php answers.</summary>
	public string TablaPuntajes()
	{
		List<KeyValuePair<string, int>> orden;
		lock (candado)
			orden = new List<KeyValuePair<string, int>>(puntajes);
		orden.Sort((a, b) => a.Value != b.Value ? b.Value.CompareTo(a.Value) : string.CompareOrdinal(a.Key, b.Key));
		StringBuilder tabla = new StringBuilder();
		foreach (KeyValuePair<string, int> p in orden)
			tabla.Append(p.Key).Append(':').Append(p.Value.ToString(CultureInfo.InvariantCulture)).Append('&');
		return tabla.ToString();
	}

	/// <summary>The game values "points:coinChance:powerUpChance", as /juego/valoresJuego.php answers.</summary>
	public string ValoresJuego()
	{
		return PuntosPorMuro.ToString(CultureInfo.InvariantCulture) + ":"
			+ ProbabilidadMoneda.ToString(CultureInfo.InvariantCulture) + ":"
			+ ProbabilidadPowerUp.ToString(CultureInfo.InvariantCulture);
	}

	void Atender(object estado)
	{
		HttpListener propia = (HttpListener)estado;
		while (true)
		{
			HttpListenerContext contexto;
			try
			{
				contexto = propia.GetContext();
			}
			catch (Exception)
			{
				return; // stopped
			}
			ThreadPool.QueueUserWorkItem(_ => Responder(contexto));
		}
	}

	void Responder(HttpListenerContext contexto)
	{
		int codigo;
		string respuesta;
		string metodo = contexto.Request.HttpMethod;
		string ruta = contexto.Request.Url.AbsolutePath;
		try
		{
			Dictionary<string, string> formulario = LeerFormulario(contexto.Request);
			codigo = Atender(metodo, ruta, formulario, out respuesta);
		}
		catch (Exception e)
		{
			codigo = 500;
			respuesta = "error";
			Console.WriteLine("[ServidorWeb] " + metodo + " " + ruta + " failed: " + e.Message);
		}
		Console.WriteLine("[ServidorWeb] " + metodo + " " + ruta + " -> " + codigo + " " + respuesta);
		try
		{
			byte[] cuerpo = Encoding.UTF8.GetBytes(respuesta);
			contexto.Response.StatusCode = codigo;
			contexto.Response.ContentType = "text/plain; charset=utf-8";
			contexto.Response.ContentLength64 = cuerpo.Length;
			contexto.Response.OutputStream.Write(cuerpo, 0, cuerpo.Length);
			contexto.Response.Close();
		}
		catch (Exception e)
		{
			Console.WriteLine("[ServidorWeb] answer to " + ruta + " not sent: " + e.Message);
		}
	}

	int Atender(string metodo, string ruta, Dictionary<string, string> formulario, out string respuesta)
	{
		if (ruta != "/juego/valoresJuego.php" && ruta != "/nokabe/TablaPuntajes.php" && ruta != "/nokabe/GuardarPuntajeNokabe.php")
		{
			respuesta = "not found";
			return 404;
		}
		if (metodo != "POST")
		{
			respuesta = "POST only";
			return 405;
		}
		if (ruta == "/juego/valoresJuego.php")
		{
			string llave;
			if (!formulario.TryGetValue("llave", out llave) || llave == string.Empty)
			{
				respuesta = "no key";
				return 403;
			}
			respuesta = ValoresJuego();
			return 200;
		}
		if (ruta == "/nokabe/TablaPuntajes.php")
		{
			respuesta = TablaPuntajes();
			return 200;
		}
		string nickname, texto;
		int puntaje;
		if (!formulario.TryGetValue("nickname", out nickname) || !formulario.TryGetValue("puntaje", out texto)
			|| !int.TryParse(texto, NumberStyles.Integer, CultureInfo.InvariantCulture, out puntaje))
		{
			respuesta = "missing nickname or puntaje";
			return 400;
		}
		GuardarPuntaje(nickname, puntaje);
		respuesta = "ok";
		return 200;
	}

	/// <summary>The fields of an application/x-www-form-urlencoded body (or one without a type); none for any other body.</summary>
	static Dictionary<string, string> LeerFormulario(HttpListenerRequest pedido)
	{
		Dictionary<string, string> campos = new Dictionary<string, string>();
		if (!pedido.HasEntityBody)
			return campos;
		string cuerpo;
		using (StreamReader lector = new StreamReader(pedido.InputStream, Encoding.UTF8))
			cuerpo = lector.ReadToEnd();
		string tipo = pedido.ContentType ?? string.Empty;
		if (tipo != string.Empty && !tipo.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase))
			return campos;
		foreach (string par in cuerpo.Split('&'))
		{
			if (par == string.Empty)
				continue;
			int igual = par.IndexOf('=');
			string nombre = WebUtility.UrlDecode(igual < 0 ? par : par.Substring(0, igual));
			string valor = igual < 0 ? string.Empty : WebUtility.UrlDecode(par.Substring(igual + 1));
			campos[nombre] = valor;
		}
		return campos;
	}
}
