/*
 * Timing game with a spinning wheel. Closing the tutorial starts the spin, and each click checks
 * whether the wheel angle is within 10 degrees of the pointer. A hit moves the pointer, reverses
 * the spin and lowers the counter from 8. At zero the wheel hides, the background becomes
 * openSprite and a fade leads into Pauzicka. A miss stops the wheel and shows the try-again text;
 * the next click resets and shows the tutorial again.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// Minigame with lucky wheel.
/// </summary>
public class ScreenTreasure : ScreenMinigameBase {

    // Properties

    [SerializeField]
    private GameObject koleso;

    [SerializeField]
    private GameObject pointer;

    [SerializeField]
    private TextMeshPro countText;

    [SerializeField]
    private GameObject tryAgainText;

    [SerializeField]
    private AudioClip open;

    [SerializeField]
    private AudioClip fail;

    [SerializeField]
    private SpriteRenderer bg;

    [SerializeField]
    private Sprite openSprite;

    [SerializeField]
    private tk2dSprite openEffect;


    // Member variables

    // Current rotation state
    private int rotating;

    // Background before the win swaps in openSprite
    private Sprite closedSprite;

    // Number of steps
    private int count;
    public int Count {
        get {
            return count;
        }
        // The setter also writes the label, so the text always shows the current count.
        private set {
            count = value;
            countText.text = value.ToString();
        }
    }


    // Additional methods

    protected override void OnAwake() {
        base.OnAwake();

        closedSprite = bg.sprite;
    }

    protected override void OnShow() {
        base.OnShow();

        Reset();
    }


    // Methods

    public void Reset() {
        rotating = 0;
        Count = 8;
        // The pointer starts 20 to 159 degrees from the wheel's zero, since the integer maximum is
        // excluded; this is never inside the 10-degree hit window of the reset wheel.
        pointer.transform.localRotation = Quaternion.Euler(0, 0, UnityEngine.Random.Range(20, 160));
        koleso.transform.localRotation = Quaternion.identity;
        tryAgainText.SetActive(false);
        openEffect.gameObject.SetActive(false);
        // A win hid these; the game is played again when the screen shows again.
        pointer.gameObject.SetActive(true);
        koleso.gameObject.SetActive(true);
        countText.gameObject.SetActive(true);
        bg.sprite = closedSprite;
    }

    protected override void OnUpdate() {
        if (Input.GetMouseButtonDown(0)) {
            // rotating is 0 before the tutorial closes and after a miss or a win, so clicks then
            // score nothing.
            if (rotating != 0) {
                // DeltaAngle gives the shortest difference, so the 360 wrap does not matter: a
                // pointer at 355 and a wheel at 3 differ by 8 and count as a hit.
                if (Mathf.Abs(Mathf.DeltaAngle(pointer.transform.localRotation.eulerAngles.z, koleso.transform.localRotation.eulerAngles.z)) < 10) {
                    ScriptAudio.PlaySound(open);

                    // The new angle's sign comes from the spin direction before it is reversed on
                    // the next line.
                    pointer.transform.localRotation = Quaternion.Euler(0, 0, ((rotating > 0) ? -1 : 1) * UnityEngine.Random.Range(20, 160));
                    rotating = -rotating;
                    Count--;
                    if (Count <= 0) {
                        // Finish
                        rotating = 0;
                        pointer.gameObject.SetActive(false);
                        koleso.gameObject.SetActive(false);
                        countText.gameObject.SetActive(false);

                        bg.sprite = openSprite;

                        StartCoroutine(AnimWin());
                    }
                } else {
                    ScriptAudio.PlaySound(fail);

                    // Fail
                    rotating = 0;
                    tryAgainText.SetActive(true);
                }
            } else if (tryAgainText.activeSelf) {
                Reset();
                StartCoroutine(AnimTryAgain());
            }
        }
        // Rotate
        koleso.transform.Rotate(0, 0, rotating * Time.smoothDeltaTime);
    }


    // Private implementation

    IEnumerator AnimWin() {
        // Open effect
        openEffect.gameObject.SetActive(true);
        Color startColor = Color.white;
        Color finalColor = new Color(Color.white.r, Color.white.g, Color.white.b, 0);
        // t grows by 4 per second, so the effect fades from opaque to clear in about a quarter
        // second.
        for (float t = 0; t < 1; t += 4 * Time.deltaTime) {
            openEffect.color = Color.Lerp(startColor, finalColor, t);
            yield return null;
        }
        openEffect.gameObject.SetActive(false);

        StartCoroutine(Pauzicka());
    }

    IEnumerator AnimTryAgain() {
        yield return null;

        // Original tutorial for this minigame
        dimm.GetComponent<ScriptDimm>().Show();
        tutorial.gameObject.SetActive(true);
    }

    public override void CloseTutorial() {
        // Only closing the tutorial starts the wheel, at 140 degrees per second, since OnUpdate
        // scales rotating by the frame time.
        base.CloseTutorial();

        // Start it rotating
        rotating = 140;
    }
}
