// Stand-in for UnityEngine.Material: main texture and named colours kept in memory.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		internal Renderer owner;

		public Texture mainTexture;

		public Material() { }
		/// <summary>
		/// Here the string is the name; in Unity it was shader source.
		/// </summary>
		public Material(string name) { this.name = name; }

		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			m_Colors = new Dictionary<string, Color>(source.m_Colors);
		}

		public void SetColor(string name, Color value) { m_Colors[name] = value; }
	}
}
