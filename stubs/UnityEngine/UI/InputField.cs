// Stand-in for UnityEngine.UI.InputField: the typed text.
namespace UnityEngine.UI
{
	public class InputField : MonoBehaviour
	{
		public string text = "";
	}
}
