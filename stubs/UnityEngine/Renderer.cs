// Stand-in for UnityEngine.Renderer, MeshRenderer and MeshFilter: materials kept, nothing drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		// Set by the host: whether any camera sees the renderer.
		public bool isVisible { get; set; } = true;

		Material[] m_Materials = new Material[0];

		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set
			{
				if (m_Materials.Length == 0)
					m_Materials = new Material[1];
				else
					m_Materials = (Material[])m_Materials.Clone();
				m_Materials[0] = value;
			}
		}

		/// Like Unity, the first access gives this renderer its own copies of the shared materials.
		public Material[] materials
		{
			get
			{
				var mats = (Material[])m_Materials.Clone();
				for (int i = 0; i < mats.Length; i++)
					if (mats[i] != null && mats[i].owner != this)
						mats[i] = new Material(mats[i]) { owner = this };
				m_Materials = mats;
				return (Material[])mats.Clone();
			}
			set { sharedMaterials = value; }
		}

		public Material material
		{
			get { Material[] mats = materials; return mats.Length > 0 ? mats[0] : null; }
			set { sharedMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}
}
