using System.Collections;
using SmartLocalization;
using TMPro;
using UnityEngine;

/// <summary>
/// Item displayed in the orange bar
/// </summary>
public class ScriptItembarItem : MonoBehaviour {

    public delegate void OnHideEventHandler(ScriptItembarItem sender);

    
    // Member variables

    // Text with the name of the item.
    [SerializeField]
    private TextMeshPro text;


    // Methods

    /// <summary>
    /// Reference to current item.
    /// </summary>
    public ScriptItem Item { get; private set; }

    /// <summary>
    /// Position of the item image in this bar.
    /// </summary>
    public Vector3 ImagePosition {
        get {
            return text.transform.position;
        }
    }

    /// <summary>
    /// Re-runs this slot with another hint.
    /// </summary>
    public void Init(ScriptItem item) {
        Item = item;

        item.collider.enabled = true;

        text.text = LanguageManager.Instance.GetTextValue(item.LocalizedKey);

        // Move the slot out of the bar.
        transform.localPosition = new Vector3(transform.localPosition.x, 135, transform.localPosition.z);
    }

    public void Show() {
        StartCoroutine(AnimShow());
    }

    IEnumerator AnimShow() {
        Vector3 startPosition = new Vector3(transform.localPosition.x, 135, transform.localPosition.z);
        Vector3 finalPosition = new Vector3(transform.localPosition.x, 0, transform.localPosition.z);

        // At a rate of 8 per second the slide takes about 0.125 s, and the final assignment snaps
        // it exactly into place.
        for (float t = 0; t < 1; t += Time.deltaTime * 8) {
            transform.localPosition = Vector3.Lerp(startPosition, finalPosition, t);
            yield return null;
        }
        transform.localPosition = finalPosition;
    }

    /// <summary>
    /// Slide out of the bar to the top.
    /// </summary>
    public void Hide() {
        StartCoroutine(AnimHide());
    }

    IEnumerator AnimHide() {
        Vector3 startPosition = new Vector3(transform.localPosition.x, 0, transform.localPosition.z);
        Vector3 finalPosition = new Vector3(transform.localPosition.x, 135, transform.localPosition.z);

        for (float t = 0; t < 1; t += Time.deltaTime * 8) {
            transform.localPosition = Vector3.Lerp(startPosition, finalPosition, t);
            yield return null;
        }
        transform.localPosition = finalPosition;

        // OnHide fires only after the slide-out finishes, so a refill starts from the hidden
        // position.
        if (OnHide != null) {
            OnHide(this);
        }
    }


    // Events

    public event OnHideEventHandler OnHide;
}
