/*
 * A click handler that shows either a screen or a dialog, as chosen by action, together with
 * myTween, a set of easing curves. Each curve maps value, usually 0 to 1, to a point from start
 * toward end. DialogBase uses the back curves, which step past the ends of the path.
 */
using UnityEngine;

public class ScriptShow : MonoBehaviour
{
	public enum Action {ShowScreen, ShowDialog};
	[SerializeField] private Action action = Action.ShowScreen;
	[SerializeField] private ScreenBase screen = null;
	[SerializeField] private DialogBase dialog = null;
	
	/// <summary>
	/// Only the reference that matches the chosen action needs to be assigned.
	/// </summary>
	private void OnClick()
	{
		if(action == Action.ShowDialog)
		{
			dialog.Show();
		}
		else if(action == Action.ShowScreen)
		{
			screen.Show();
		}
	}
}

public static class myTween
{
    public static Vector3 easeSpring (Vector3 start, Vector3 end, float value) {
		// Clamped to 0..1; the curve swings past end and settles, and it reaches exactly end at 1
		// because the sine term is multiplied by (1 - value)².
		value = Mathf.Clamp01(value);
		value = (Mathf.Sin(value * Mathf.PI * (.4f + 1.5f * value * value * value)) * Mathf.Pow(1 - value, 2f) + value) * (1 + (1 - value));
		return start + (end - start) * value;
	}

    public static float easeSpring (float start, float end, float value) {
		value = Mathf.Clamp01(value);
		value = (Mathf.Sin(value * Mathf.PI * (.4f + 1.5f * value * value * value)) * Mathf.Pow(1 - value, 2f) + value) * (1 + (1 - value));
		return start + (end - start) * value;
	}
    
    public static Vector3 easeOutQuad (Vector3 start, Vector3 end, float value)
    {
	    end -= start;
	    // Applies 2v - v², so value 0.5 lands 75% of the way.
	    return -end * value * (value - 2) + start;
	}

    public static Vector3 easePulse (Vector3 start, float magnitude, float value)
    {
		// Two full sine periods over value 0..1, decaying linearly to zero; the Vector3 version
		// scales the swing by start.
		return start + magnitude * start * Mathf.Sin(4f * value * Mathf.PI) * (1f - value);
	}

    public static float easePulse (float magnitude, float value)
    {
		return magnitude * Mathf.Sin(4f * value * Mathf.PI) * (1f - value);
	}
    

    public static Vector3 easeInBack (Vector3 start, Vector3 end, float value)
	{
		float s = 1.70158f;
		end -= start;
		// With s = 1.70158, value 0.5 gives 0.25 × (2.70158 × 0.5 - 1.70158) ≈ -0.088, a small
		// pull back before moving to end.
		return end * value * value * ((s + 1) * value - s) + start;
	}

    public static float easeInBack (float start, float end, float value)
	{
		float s = 1.70158f;
		end -= start;
		return end * value * value * ((s + 1) * value - s) + start;
	}

    public static Vector3 easeOutBack (Vector3 start, Vector3 end, float value)
	{
		float s = 1.70158f;
		end -= start;
		value = (value) - 1;
		// Mirror of easeInBack: value 0.5 gives about 1.088, overshooting end before settling at
		// exactly 1.
		return end * ((value) * value * ((s + 1) * value + s) + 1) + start;
	}

    public static float easeOutBack (float start, float end, float value)
	{
		float s = 1.70158f;
		end -= start;
		value = (value) - 1;
		return end * ( value * value * ((s + 1) * value + s) + 1) + start;
	}

    public static Vector3 easeOutBounce (Vector3 start, Vector3 end, float value)
	{
		value /= 1f;
		end -= start;
		// Four parabolic arcs that touch end at each split point (1/2.75, 2/2.75, 2.5/2.75) and
		// dip less each time, to 0.984375 of the way in the last arc.
		if (value < (1 / 2.75f))
		{
			return end * (7.5625f * value * value) + start;
		}
		else if (value < (2 / 2.75f))
		{
			value -= (1.5f / 2.75f);
			return end * (7.5625f * (value) * value + .75f) + start;
		}
		else if (value < (2.5 / 2.75))
		{
			value -= (2.25f / 2.75f);
			return end * (7.5625f * (value) * value + .9375f) + start;
		}
		else
		{
			value -= (2.625f / 2.75f);
			return end * (7.5625f * (value) * value + .984375f) + start;
		}
	}
	
    public static Vector3 easeInSine (Vector3 start, Vector3 end, float value)
	{
		end -= start;
		// Eases in as 1 - cos(vπ/2); easeOutSine uses sin(vπ/2).
		return -end * Mathf.Cos(value * (Mathf.PI / 2)) + end + start;
	}

    public static Vector3 easeOutSine (Vector3 start, Vector3 end, float value)
	{
		end -= start;
		return end * Mathf.Sin(value * (Mathf.PI / 2)) + start;
	}
	
}
