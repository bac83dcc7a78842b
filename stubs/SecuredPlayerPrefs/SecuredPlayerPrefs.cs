// Stand-in for the SecuredPlayerPrefs plug-in: PlayerPrefs values bound to a secret key, so that a value
// edited outside the game reads as its default.
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Each value is kept in PlayerPrefs under its own key as "value|signature", the signature being the
/// HMAC-SHA256, under the secret key, of the key name and the value. A value whose signature does not
/// match (edited outside the game, or written under another secret key) reads as the default.
/// </summary>
public static class SecuredPlayerPrefs
{
	const char Separador = '|';
	static byte[] secreto = new byte[0];

	public static void SetSecretKey(string secretKey)
	{
		secreto = Encoding.UTF8.GetBytes(secretKey ?? string.Empty);
	}

	public static void SetInt(string key, int value)
	{
		Escribir(key, value.ToString(CultureInfo.InvariantCulture));
	}

	public static int GetInt(string key, int defaultValue)
	{
		int valor;
		string texto = Leer(key);
		if (texto != null && int.TryParse(texto, NumberStyles.Integer, CultureInfo.InvariantCulture, out valor))
			return valor;
		return defaultValue;
	}

	public static void SetBool(string key, bool value)
	{
		Escribir(key, value ? "1" : "0");
	}

	public static bool GetBool(string key, bool defaultValue)
	{
		string texto = Leer(key);
		if (texto == "1")
			return true;
		if (texto == "0")
			return false;
		return defaultValue;
	}

	public static void Save()
	{
		PlayerPrefs.Save();
	}

	static string Firma(string key, string valor)
	{
		using (HMACSHA256 hmac = new HMACSHA256(secreto))
		{
			byte[] datos = Encoding.UTF8.GetBytes(key + "\n" + valor);
			return Convert.ToHexString(hmac.ComputeHash(datos));
		}
	}

	static void Escribir(string key, string valor)
	{
		PlayerPrefs.SetString(key, valor + Separador + Firma(key, valor));
	}

	/// <summary>The stored value, or null when it is missing or its signature does not match.</summary>
	static string Leer(string key)
	{
		if (!PlayerPrefs.HasKey(key))
			return null;
		string guardado = PlayerPrefs.GetString(key, string.Empty);
		int corte = guardado.LastIndexOf(Separador);
		if (corte < 0)
			return Rechazar(key);
		string valor = guardado.Substring(0, corte);
		byte[] esperada = Encoding.ASCII.GetBytes(Firma(key, valor));
		byte[] leida = Encoding.ASCII.GetBytes(guardado.Substring(corte + 1).ToUpperInvariant());
		if (!CryptographicOperations.FixedTimeEquals(esperada, leida))
			return Rechazar(key);
		return valor;
	}

	static string Rechazar(string key)
	{
		Debug.Log("SecuredPlayerPrefs: " + key + " was changed outside the game, reading its default");
		return null;
	}
}
