/*
 * A reward dialog that hides its item and buttons on show. After it slides in, the chosen item
 * sprite scales from four times its size down to normal while fading in, and then the map and
 * equip buttons appear 0.2 seconds apart. Equipping ends the dialog with Result.Play.
 */
using UnityEngine;
using System.Collections;

public class DialogEquip : DialogBase {
	[SerializeField] private SpriteRenderer rewardItem = null;
	[SerializeField] private Sprite[] rewardItems = null;

	[SerializeField] private ScriptScale buttonMap = null;
	[SerializeField] private ScriptScale buttonEquip = null;

	public LevelController.EnviromentType Item {
		set {
			// The environment's enum value indexes rewardItems, so the array order must match the
			// enum.
			rewardItem.sprite = rewardItems[(int)value];
		}
	}

	protected override void OnShow()
	{
		base.OnShow();
		
		rewardItem.gameObject.SetActive(false);
		buttonMap.gameObject.SetActive(false);
		buttonEquip.gameObject.SetActive(false);
	}

	public void ToEquip()
	{
		ResultState = Result.Play;
	}
	
	protected override void OnShown()
	{
		base.OnShown();
		StartCoroutine(AnimReward());
	}
	
	private IEnumerator AnimReward()
	{
		rewardItem.gameObject.SetActive(true);
		Color startColor = new Color(Color.white.r, Color.white.g, Color.white.b, 0f);
		float t = 0f;
		while(t < 1f)
		{
			rewardItem.transform.localScale = Vector3.Lerp(4f*Vector3.one, Vector3.one, t);
			rewardItem.color = Color.Lerp(startColor, Color.white, t);
			yield return null;
			// At 3 per second the scale and fade last about a third of a second.
			t += 3f * Time.deltaTime;
		}
		rewardItem.transform.localScale = Vector3.one;
		
		buttonMap.Show(4f);
		yield return new WaitForSeconds(0.2f);
		buttonEquip.Show(4f);
	}
}
