/*
 * Dialog that hides its two buttons when it starts to show. Once it is fully shown, it plays a
 * sound and scales the buttons in one after the other. Pressing the middleman button sets the
 * result to Play.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DialogMiddleman : DialogBase
{
    [SerializeField]
    private TextMeshPro message;

    [SerializeField]
    private ScriptScale buttonMap;

    [SerializeField]
    private ScriptScale buttonMiddleman;

    [SerializeField]
    private AudioClip smsSound;

    public string Message
    {
        get
        {
            return message.text;
        }
        set
        {
            message.text = value;
        }
    }

    protected override void OnShow()
    {
        base.OnShow();

        // Both buttons start inactive so that AnimShow can reveal them only after the dialog has
        // finished showing.
        buttonMap.gameObject.SetActive(false);
        buttonMiddleman.gameObject.SetActive(false);
    }

    protected override void OnShown()
    {
        base.OnShown();

        ScriptAudio.PlaySound(smsSound);

        StartCoroutine(AnimShow());
    }

    private IEnumerator AnimShow()
    {
        buttonMap.Show(4);

        yield return new WaitForSeconds(0.2f);

        buttonMiddleman.Show(4);
    }

    public void ToMiddleman()
    {
        ResultState = Result.Play;
    }
}
