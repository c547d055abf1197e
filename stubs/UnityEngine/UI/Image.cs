// Stand-in for UnityEngine.UI.Image: sprite and fill amount (0..1).
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		float m_FillAmount = 1f;

		public Sprite sprite;

		public float fillAmount
		{
			get { return m_FillAmount; }
			set { m_FillAmount = Mathf.Clamp01(value); }
		}
	}
}
