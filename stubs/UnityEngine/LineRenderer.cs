// Stand-in for UnityEngine.LineRenderer: the positions are kept.
namespace UnityEngine
{
	public class LineRenderer : Renderer
	{
		Vector3[] m_Positions = new Vector3[2];

		public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }

		public Vector3 GetPosition(int index) { return m_Positions[index]; }
	}
}
