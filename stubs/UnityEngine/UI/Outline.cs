// Stand-in for UnityEngine.UI.Outline: an effect that is only on or off.
namespace UnityEngine.UI
{
	public class Outline : MonoBehaviour
	{
	}
}
