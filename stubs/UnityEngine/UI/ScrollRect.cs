// Stand-in for UnityEngine.UI.ScrollRect and Scrollbar: the scroll position (0..1).
namespace UnityEngine.UI
{
	public class ScrollRect : MonoBehaviour
	{
		public Scrollbar verticalScrollbar;
	}

	public class Scrollbar : MonoBehaviour
	{
		float m_Value;

		public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
	}
}
