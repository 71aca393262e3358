/*
 * Dialog that, once shown, drops a hint sprite in from four times its size while fading it from
 * transparent to white, then reveals the continue button.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DialogMinigameResult : DialogBase
{
    [SerializeField]
    private tk2dSprite spriteHint;

    [SerializeField]
    private ScriptScale buttonContinue;

    protected override void OnShow()
    {
        base.OnShow();

        spriteHint.gameObject.SetActive(false);

        buttonContinue.Init();
    }

    protected override void OnShown()
    {
        base.OnShown();

        StartCoroutine(AnimHint());
    }

    private IEnumerator AnimHint()
    {
        spriteHint.gameObject.SetActive(true);

        var startColor = new Color(Color.white.r, Color.white.g, Color.white.b, 0);
        // t grows by three times the frame time, so the zoom and fade last about a third of a
        // second; at 60 frames per second each step adds 0.05.
        for (float t = 0; t < 1; t += 3.0f * Time.deltaTime)
        {
            spriteHint.transform.localScale = Vector3.Lerp(Vector3.one * 4, Vector3.one, t);
            spriteHint.color = Color.Lerp(startColor, Color.white, t);

            yield return null;
        }
        // Snaps to full size and colour because t may stop just short of 1.
        spriteHint.transform.localScale = Vector3.one;
        spriteHint.color = Color.white;

        buttonContinue.Show(4);
    }
}
