// Stand-in for Unity's Material (UnityEngine), for running the game off-engine: keeps its values, draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps a material's shader, colors, textures and floats in dictionaries and draws nothing; a
	/// copy copies each entry, so its values change apart from the source's while textures stay
	/// shared.
	/// </summary>
	public class Material : Object
	{
		readonly Dictionary<string, Color> mColors = new Dictionary<string, Color>();
		readonly Dictionary<string, Texture> mTextures = new Dictionary<string, Texture>();
		readonly Dictionary<string, float> mFloats = new Dictionary<string, float>();
		Shader mShader;

		public Material(Shader shader)
		{
			mShader = shader;
			if (shader != null) name = shader.name;
		}

		public Material(Material source)
		{
			name = source.name;
			mShader = source.mShader;
			foreach (KeyValuePair<string, Color> p in source.mColors) mColors[p.Key] = p.Value;
			foreach (KeyValuePair<string, Texture> p in source.mTextures) mTextures[p.Key] = p.Value;
			foreach (KeyValuePair<string, float> p in source.mFloats) mFloats[p.Key] = p.Value;
		}

		internal override Object CloneAsset() { return new Material(this); }

		public Shader shader
		{
			get { return mShader; }
			set { mShader = value; }
		}

		public Texture mainTexture
		{
			get
			{
				Texture t;
				return mTextures.TryGetValue("_MainTex", out t) ? t : null;
			}
			set { mTextures["_MainTex"] = value; }
		}

		public void SetColor(string propertyName, Color color) { mColors[propertyName] = color; }

		public Color GetColor(string propertyName)
		{
			Color c;
			return mColors.TryGetValue(propertyName, out c) ? c : Color.white;
		}

		public void SetFloat(string propertyName, float value) { mFloats[propertyName] = value; }


	}
}
