// Part of the Unity engine stand-in: Shader and Material, keeping the properties set on them.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed partial class Shader : Object
	{
		static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
		static readonly List<string> idNames = new List<string>();

		/// <summary>
		/// Gives a shader for any name here, unlike Unity, which returns null when no shader has
		/// that name.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
		public static int PropertyToID(string name)
		{
			if (!ids.TryGetValue(name, out int id)) { id = idNames.Count; idNames.Add(name); ids[name] = id; }
			return id;
		}
		internal static string IdToName(int id) => id >= 0 && id < idNames.Count ? idNames[id] : "";
		public bool isSupported => true;

		public static void SetGlobalColor(string name, Color value) { }
		public static void SetGlobalColor(int nameID, Color value) { }
		public static void SetGlobalFloat(string name, float value) { }
		public static void SetGlobalFloat(int nameID, float value) { }
		public static void SetGlobalInt(string name, int value) { }
		public static void SetGlobalInt(int nameID, int value) { }
		public static void SetGlobalTexture(string name, Texture value) { }
		public static void SetGlobalTexture(int nameID, Texture value) { }
		public static void EnableKeyword(string keyword) { }
		public static void DisableKeyword(string keyword) { }
	}

	public partial class Material : Object
	{
		Dictionary<string, object> props = new Dictionary<string, object>();
		List<string> keywords = new List<string>();

		Material() : this((Shader)null) { }
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source) { CopyPropertiesFromMaterial(source); shader = source.shader; name = source.name; renderQueue = source.renderQueue; }
		public Material(string contents) { shader = new Shader { name = contents }; }
		internal Material ClonePerRenderer() { var m = new Material(this); m.name = name + " (Instance)"; return m; }

		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;
		public string[] shaderKeywords { get => keywords.ToArray(); set => keywords = new List<string>(value ?? new string[0]); }
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

		T Get<T>(string n, T d) => props.TryGetValue(n, out var v) && v is T t ? t : d;
		/// <summary>
		/// True for any name once a shader is set, unlike Unity, which checks that the shader
		/// defines the property.
		/// </summary>
		public bool HasProperty(string name) => props.ContainsKey(name) || shader != null;
		public bool HasProperty(int nameID) => HasProperty(Shader.IdToName(nameID));
		public void SetColor(string name, Color c) => props[name] = c;
		public void SetColor(int nameID, Color c) => SetColor(Shader.IdToName(nameID), c);
		public Color GetColor(string name) => Get(name, Color.white);
		public Color GetColor(int nameID) => GetColor(Shader.IdToName(nameID));
		public void SetFloat(string name, float v) => props[name] = v;
		public void SetFloat(int nameID, float v) => SetFloat(Shader.IdToName(nameID), v);
		public float GetFloat(string name) => Get(name, 0f);
		public float GetFloat(int nameID) => GetFloat(Shader.IdToName(nameID));
		public void SetInt(string name, int v) => props[name] = (float)v;
		public void SetInt(int nameID, int v) => SetInt(Shader.IdToName(nameID), v);
		public int GetInt(string name) => (int)GetFloat(name);
		public void SetVector(string name, Vector4 v) => props[name] = v;
		public void SetVector(int nameID, Vector4 v) => SetVector(Shader.IdToName(nameID), v);
		public Vector4 GetVector(string name) => Get(name, Vector4.zero);
		public Vector4 GetVector(int nameID) => GetVector(Shader.IdToName(nameID));
		public void SetTexture(string name, Texture t) => props[name] = t;
		public void SetTexture(int nameID, Texture t) => SetTexture(Shader.IdToName(nameID), t);
		public Texture GetTexture(string name) => Get<Texture>(name, null);
		public Texture GetTexture(int nameID) => GetTexture(Shader.IdToName(nameID));
		public void SetTextureOffset(string name, Vector2 v) => props[name + "_ST_offset"] = v;
		public Vector2 GetTextureOffset(string name) => Get(name + "_ST_offset", Vector2.zero);
		public void SetTextureScale(string name, Vector2 v) => props[name + "_ST_scale"] = v;
		public Vector2 GetTextureScale(string name) => Get(name + "_ST_scale", Vector2.one);
		public void EnableKeyword(string k) { if (!keywords.Contains(k)) keywords.Add(k); }
		public void DisableKeyword(string k) => keywords.Remove(k);
		public void CopyPropertiesFromMaterial(Material m) { props = new Dictionary<string, object>(m.props); keywords = new List<string>(m.keywords); }
		public bool SetPass(int pass) => true;
	}

	public sealed partial class MaterialPropertyBlock
	{
		internal readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public void AddVector(string name, Vector4 v) => props[name] = v;
		public void AddVector(int nameID, Vector4 v) => props[Shader.IdToName(nameID)] = v;
		public void SetVector(string name, Vector4 v) => props[name] = v;
		public void SetVector(int nameID, Vector4 v) => props[Shader.IdToName(nameID)] = v;
		public void SetColor(string name, Color c) => props[name] = c;
		public void SetColor(int nameID, Color c) => props[Shader.IdToName(nameID)] = c;
		public void SetFloat(string name, float v) => props[name] = v;
		public void SetFloat(int nameID, float v) => props[Shader.IdToName(nameID)] = v;
		public void Clear() => props.Clear();
	}
}
