// Stand-in for the 2D Toolkit package's sprites and UI button (not the real package): sprite colour, clip rectangle, and a button that sends its message.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	public Color color { get; set; } = Color.white;
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dClippedSprite : tk2dBaseSprite
{
	public Rect ClipRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
}

// A tappable button: a click sends message to the target object, with this item as the argument.
public class tk2dUIItem : MonoBehaviour
{
	public GameObject target;
	public string message;

	public void Click()
	{
		if (target && !string.IsNullOrEmpty(message)) target.SendMessage(message, this);
	}
}
