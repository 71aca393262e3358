using System.Collections;
using UnityEngine;

/// <summary>
/// One pin of the lock: closed at height 0, lifted while open. Its child holds the button that
/// sends Lockpick to the screen.
/// </summary>
public class ScriptLockpickPiece : MonoBehaviour {

    // Constants

    // Height of an open piece
    private const float LiftHeight = 40f;

    // How far a piece that does not open shakes sideways
    private const float ShakeWidth = 8f;

    // Speed of the animations; one takes about 0.25 s
    private const float AnimSpeed = 4f;


    // Member variables

    // Sideways offset of the shake now applied to the piece
    private float shake;


    // Methods

    public void Init() {
        StopAllCoroutines();
        Move(0, 0);
    }

    public void Open() {
        Animate(LiftHeight, false);
    }

    public void NotOpen() {
        Animate(0, true);
    }

    public void Close() {
        Animate(0, false);
    }


    // Private implementation

    private void Animate(float height, bool shaking) {
        StopAllCoroutines();
        // An inactive object cannot start a coroutine, so it takes its final place at once.
        if (gameObject.activeInHierarchy) {
            StartCoroutine(AnimMove(height, shaking));
        } else {
            Move(height, 0);
        }
    }

    IEnumerator AnimMove(float height, bool shaking) {
        float startHeight = transform.localPosition.y;
        for (float t = 0; t < 1; t += AnimSpeed * Time.deltaTime) {
            Move(Mathf.Lerp(startHeight, height, t), shaking ? Mathf.Sin(t * Mathf.PI * 4) * ShakeWidth : 0);
            yield return null;
        }
        Move(height, 0);
    }

    // Sets the height and the sideways offset from the piece's resting place.
    private void Move(float height, float offset) {
        Vector3 position = transform.localPosition;
        transform.localPosition = new Vector3(position.x - shake + offset, height, position.z);
        shake = offset;
    }
}
