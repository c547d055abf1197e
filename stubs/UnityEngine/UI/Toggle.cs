// Stand-in for UnityEngine.UI.Toggle: on or off.
namespace UnityEngine.UI
{
	public class Toggle : MonoBehaviour
	{
		public bool isOn;
	}
}
