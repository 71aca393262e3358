/*
 * Fades a translucent overlay sprite. It starts fully transparent, Show fades it to half opacity
 * in about 0.25 seconds, and Hide fades it to clear in about 0.2 seconds and then deactivates it.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(tk2dSprite))]
public class ScriptDimm : MonoBehaviour
{
	private const float SHOWSPEED = 4f;
	private const float HIDESPEED = 5f;
	private const float DIMMVALUE = 0.5f;
	
	private tk2dSprite sprite;
	
	private void Awake()
	{
		sprite = GetComponent<tk2dSprite>();
		sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0f);
	}
	
	public void Show()
	{
		gameObject.SetActive(true);
		// A running fade is cancelled and the new one starts from the sprite's current color, so
		// an interrupted fade continues smoothly.
		StopAllCoroutines();
		StartCoroutine(AnimShow());
	}
	
	private IEnumerator AnimShow()
	{
		Color startColor = sprite.color;
		Color finalColor = new Color(sprite.color.r, sprite.color.g, sprite.color.b, DIMMVALUE);
		float t = 0f;
		while(t < 1f)
		{
			sprite.color = Color.Lerp(startColor, finalColor, t);
			yield return null;
			t += SHOWSPEED * Time.deltaTime;
		}
		sprite.color = finalColor;
	}

	public void Hide()
	{
		// An inactive overlay is already hidden, and an inactive object cannot start a coroutine.
		if(gameObject.activeSelf)
		{
			StopAllCoroutines();
			StartCoroutine(AnimHide());
		}
	}
	
	private IEnumerator AnimHide()
	{
		Color startColor = sprite.color;
		Color finalColor = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0f);
		float t = 0f;
		while(t < 1f)
		{
			sprite.color = Color.Lerp(startColor, finalColor, t);
			yield return null;
			t += HIDESPEED * Time.deltaTime;
		}
		sprite.color = finalColor;
		
		gameObject.SetActive(false);
	}
}
