// Stand-in for UnityEngine.UI.Slider: a value kept within minValue..maxValue.
namespace UnityEngine.UI
{
	public class Slider : MonoBehaviour
	{
		float m_MinValue, m_MaxValue = 1f, m_Value;

		public float minValue { get { return m_MinValue; } set { m_MinValue = value; this.value = m_Value; } }
		public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; this.value = m_Value; } }
		/// <summary>
		/// Unlike Unity's Slider, setting the value raises no onValueChanged.
		/// </summary>
		public float value { get { return m_Value; } set { m_Value = Mathf.Clamp(value, m_MinValue, m_MaxValue); } }
	}
}
