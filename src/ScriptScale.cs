/*
 * Init hides the object, and Show activates it and eases its scale up from 0.1 to 1 over about
 * 1/speed seconds.
 */
using UnityEngine;
using System.Collections;

public class ScriptScale : MonoBehaviour
{
	#region UNITY
	#endregion

	#region CUSTOM
	public void Init(){
		this.gameObject.SetActive (false);
	}
	public void Show(float speed = 1){
		this.gameObject.SetActive (true);
		StartCoroutine (AnimShow (speed));
	}
	IEnumerator AnimShow(float speed){
		float t = 0f;
		while (t < 1f) {
			transform.localScale = myTween.easeOutBack (Vector3.one * 0.1f, Vector3.one, t);
			yield return null;
			t += speed * Time.deltaTime;
		}
		// The last t drawn in the loop was below 1, so full scale is set exactly here.
		transform.localScale = Vector3.one;
	}
	#endregion
}
