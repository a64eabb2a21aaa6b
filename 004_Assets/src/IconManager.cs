/*
 * Loads every icon material and action texture from Resources once, in the singleton's
 * constructor. Each asset whose name starts with "Icon" is keyed by the IconMaterial value named
 * by the rest of its name. The lookups return null for unknown keys, and OnDestroy unloads the
 * assets.
 */
using System.Collections.Generic;
using SharedBaseLib.Core;
using SolraDor.Utils;
using UnityEngine;

public class IconManager : Singleton<IconManager>
{
	private BBDictionary<int, Material> m_materials = new BBDictionary<int, Material>();
	private BBDictionary<int, Texture2D> m_textures = new BBDictionary<int, Texture2D>();

	public IconManager()
	{
		m_materials.Clear();
		// Key 0 always maps to null, so GetMaterial returns null for the zero enum value.
		m_materials.Add(0, null);
		Object[] materials = Resources.LoadAll("UI/Icons/Materials", typeof(Material));
		foreach (Object material in materials)
		{
			if (material.name.StartsWith("Icon"))
			{
				string name = material.name.Substring(4);
				// Enum.Parse throws if the text after the four-character prefix is not an
				// IconMaterial name, which aborts the whole load.
				IconMaterial key = (IconMaterial)System.Enum.Parse(typeof(IconMaterial), name);
				m_materials.Add((int)key, (Material)material);
			}
		}
		m_textures.Clear();
		Object[] textures = Resources.LoadAll("UI/Icons/Textures/Action/", typeof(Texture2D));
		foreach (Object texture in textures)
		{
			if (texture.name.StartsWith("Icon"))
			{
				string name2 = texture.name.Substring(4);
				IconMaterial key2 = (IconMaterial)System.Enum.Parse(typeof(IconMaterial), name2);
				m_textures.Add((int)key2, (Texture2D)texture);
			}
		}
	}

	public Material GetMaterial(IconMaterial _name)
	{
		if (m_materials.TryGetValue((int)_name, out var value))
		{
			return value;
		}
		return null;
	}

	public Texture2D GetTexture(IconMaterial _name)
	{
		if (m_textures.TryGetValue((int)_name, out var value))
		{
			return value;
		}
		return null;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		foreach (KeyValuePair<int, Material> material in m_materials)
		{
			if (material.Value != null)
			{
				Resources.UnloadAsset(material.Value);
			}
		}
		m_materials.Clear();
		m_materials = null;
		foreach (KeyValuePair<int, Texture2D> texture in m_textures)
		{
			if (texture.Value != null)
			{
				Resources.UnloadAsset(texture.Value);
			}
		}
		m_textures.Clear();
		m_textures = null;
	}
}
