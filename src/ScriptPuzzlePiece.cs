using System.Collections;
using UnityEngine;

/// <summary>
/// One piece of the puzzle: a tap turns it a quarter further. The puzzle is solved when every
/// piece is back at 0.
/// </summary>
public class ScriptPuzzlePiece : MonoBehaviour {

    public delegate void OnRotateEventHandler(ScriptPuzzlePiece sender);


    // Constants

    // Speed of the turn animation; a quarter takes about 0.2 s
    private const float TurnSpeed = 5f;


    // Member variables

    // Angle the piece rests at: 0, 90, 180 or 270
    private int angle;

    // Taps are ignored while the piece turns
    private bool turning;


    // Methods

    public void Init() {
        StopAllCoroutines();
        turning = false;

        angle = Random.Range(0, 4) * 90;
        transform.localRotation = Quaternion.Euler(0, 0, angle);
    }


    // Private implementation

    // Message of the piece's own button
    void OnClick() {
        if (!turning) {
            StartCoroutine(AnimRotate());
        }
    }

    IEnumerator AnimRotate() {
        turning = true;

        int startAngle = angle;
        angle = (angle + 90) % 360;

        for (float t = 0; t < 1; t += TurnSpeed * Time.deltaTime) {
            transform.localRotation = Quaternion.Euler(0, 0, startAngle + 90 * t);
            yield return null;
        }
        // Land exactly on the quarter, so a piece at 0 reads exactly 0.
        transform.localRotation = Quaternion.Euler(0, 0, angle);

        turning = false;

        if (OnRotate != null) {
            OnRotate(this);
        }
    }


    // Events

    public event OnRotateEventHandler OnRotate;
}
