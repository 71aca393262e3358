// Stand-in for the Unity engine's UI Text component (not the real engine): holds the text only.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text { get; set; } = string.Empty;
	}
}
