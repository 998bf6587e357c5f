// Stand-in for Unity's Shader (UnityEngine), for running the game off-engine: a named shader, draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> sShaders = new Dictionary<string, Shader>();

		Shader(string iName) { name = iName; }

		// One shader per name, as a built project has each shader it names.
		public static Shader Find(string name)
		{
			if (name == null) return null;
			Shader aShader;
			if (!sShaders.TryGetValue(name, out aShader) || !IsAlive(aShader))
			{
				aShader = new Shader(name);
				sShaders[name] = aShader;
			}
			return aShader;
		}
	}
}
