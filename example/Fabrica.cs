/*
 * Static helpers that create GameObjects in code, optionally parented and tagged, and attach the
 * usual components. They also make materials, clips and textures that carry only a name. The scene
 * builders import the class with using static and call its methods without a prefix.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Atajos para armar en codigo los objetos que las escenas tendrian: objetos, etiquetas NGUI,
/// prefabs en blanco, materiales, sonidos y texturas con nombre.
/// </summary>
public static class Fabrica
{
	public static GameObject Objeto(string nombre, GameObject padre = null, string tag = null)
	{
		GameObject go = new GameObject(nombre);
		if(padre != null)
			go.transform.parent = padre.transform;
		if(tag != null)
			go.tag = tag;
		return go;
	}

	public static GameObject Objeto(string nombre, GameObject padre, Vector3 posicionLocal)
	{
		GameObject go = Objeto(nombre, padre);
		// The position is set after parenting, so it is relative to padre.
		go.transform.localPosition = posicionLocal;
		return go;
	}

	/// <summary>Un objeto en blanco que solo se copia: no esta en la escena.</summary>
	public static GameObject Prefab(string nombre, string tag = null)
	{
		GameObject go = Objeto(nombre, null, tag);
		EngineHost.HacerPrefab(go);
		return go;
	}

	public static UILabel Etiqueta(string nombre, GameObject padre, string texto, List<UILabel> traducibles = null)
	{
		GameObject go = Objeto(nombre, padre);
		UILabel label = go.AddComponent<UILabel>();
		label.text = texto;
		// Every label also gets a UIStretch. The label joins traducibles only when a list is
		// passed, so coin counts, player data and fixed texts stay out of the dictionary.
		go.AddComponent<UIStretch>();
		if(traducibles != null)
			traducibles.Add(label);
		return label;
	}

	public static UISprite Sprite(string nombre, GameObject padre)
	{
		UISprite sprite = Objeto(nombre, padre).AddComponent<UISprite>();
		// The object name is reused as the sprite to show, so one string names both.
		sprite.spriteName = nombre;
		return sprite;
	}

	public static Renderer Modelo(GameObject go, Vector3 tamano, Material material = null)
	{
		Renderer r = go.AddComponent<MeshRenderer>();
		r.size = tamano;
		// Without a material, each model gets its own one named after the object: a GameObject
		// called Muro gets Material Muro.
		r.sharedMaterial = material ?? Material("Material " + go.name);
		return r;
	}

	public static BoxCollider Caja(GameObject go, Vector3 tamano)
	{
		BoxCollider c = go.AddComponent<BoxCollider>();
		c.size = tamano;
		return c;
	}

	public static Material Material(string nombre)
	{
		return new Material(new Shader("Diffuse")) { name = nombre };
	}

	public static AudioClip Sonido(string nombre)
	{
		return new AudioClip(nombre, 0.5f);
	}

	public static Texture2D Textura(string nombre)
	{
		return new Texture2D(64, 64) { name = nombre };
	}
}
