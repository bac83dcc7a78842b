using UnityEngine;
using System.Collections;

/// <summary>
/// Disuelve los renderers del objeto y sus hijos en un segundo, moviendo el valor del material
/// de disolver; AparecerConEfecto hace lo contrario.
/// </summary>
public class DisolverMuro : MonoBehaviour
{
	public string propiedadDisolver = "_SliceAmount";
	public float tiempoDisolver = 1f;

	public void Disolver()
	{
		StopAllCoroutines();
		StartCoroutine(CambiarDisolver(0, 1));
	}

	public void AparecerConEfecto()
	{
		StopAllCoroutines();
		StartCoroutine(CambiarDisolver(1, 0));
	}

	IEnumerator CambiarDisolver(float inicio, float fin)
	{
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		float t = 0;
		while(t < 1)
		{
			t += Time.deltaTime / tiempoDisolver;
			foreach(Renderer r in renderers)
			{
				if(r != null)
					r.material.SetFloat(propiedadDisolver, Mathf.Lerp(inicio, fin, t));
			}
			yield return null;
		}
	}
}
