// Stand-in for UnityEngine.LensFlare: its colour and enabled state.
namespace UnityEngine
{
	public class LensFlare : Behaviour
	{
		public Color color = Color.white;
	}
}
