// Stand-in for the TextMeshPro package's 3D text component (not the real package): holds the text and its colour.
using UnityEngine;

namespace TMPro
{
	public class TextMeshPro : MonoBehaviour
	{
		public string text { get; set; } = string.Empty;
		public Color color { get; set; } = Color.white;
	}
}
