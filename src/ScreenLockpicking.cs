using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lockpicking minigame.
/// </summary>
public class ScreenLockpicking : ScreenMinigameBase {

    // Constants

    // Speed of the move animation of the lockpick arm
    private const float MoveSpeed = 4f;

    // Speed of the "lockpick" animation of the lockpick arm
    private const float LockpickSpeed = 2f;


    // Properties

    [SerializeField]
    private Animator lockpick;

    [SerializeField]
    private AudioClip open;

    [SerializeField]
    private AudioClip fail;


    // Member variables

    // Animator parameter hashes
    private int lockpickTriggerHash = Animator.StringToHash("lockpick");
    private int waitTimeSpeedHash = Animator.StringToHash("WaitTimeSpeed");
    private int lockpickTimeSpeedHash = Animator.StringToHash("LockpickTimeSpeed");

    // Lockpick idle state hash
    private int idleStateHash = Animator.StringToHash("Base Layer.Idle");

    // Lockpick pieces in this scene
    private ScriptLockpickPiece[] pieces;

    // Index of the piece to lockpick
    private int unlockingIndex;


    // Additional methods

    protected override void OnAwake() {
        base.OnAwake();

        // Find all lockpick pieces
        pieces = GetComponentsInChildren<ScriptLockpickPiece>();
    }

    /// <summary>
    /// Pieces are reshuffled and reset on every show, so each attempt has a new order.
    /// </summary>
    protected override void OnShow() {
        base.OnShow();

        // Shuffle lockpick pieces
        pieces = pieces.OrderBy(piece => UnityEngine.Random.Range(0f, 1f)).ToArray();

        // Init state
        unlockingIndex = 0;

        foreach (ScriptLockpickPiece piece in pieces) {
            piece.Init();
        }
    }


    // Private implementation

    void Lockpick(tk2dUIItem target) {
        // Taps are ignored unless the arm is back in its idle state, so a second tap cannot start
        // an overlapping move while one is still running.
        if (lockpick.GetCurrentAnimatorStateInfo(0).fullPathHash == idleStateHash) {
            // Set animation speeds
            lockpick.SetFloat(waitTimeSpeedHash, MoveSpeed);
            lockpick.SetFloat(lockpickTimeSpeedHash, LockpickSpeed);
            // Start lockpick animation
            lockpick.SetTrigger(lockpickTriggerHash);
            // Start custom animation of lockpick
            StartCoroutine(AnimLockpick(target.transform.parent.GetComponent<ScriptLockpickPiece>()));
        }
    }

    IEnumerator AnimLockpick(ScriptLockpickPiece target) {
        // Custom animation
        Vector3 finalPosition = new Vector3(target.transform.position.x, lockpick.transform.position.y, lockpick.transform.position.z);
        // The lerp starts from the current position each frame and t grows by MoveSpeed per
        // second, so the arm eases in and reaches the target after about 0.25 s; the final
        // assignment snaps any remainder.
        for (float t = 0; t < 1; t += MoveSpeed * Time.deltaTime) {
            lockpick.transform.position = Vector3.Lerp(lockpick.transform.position, finalPosition, t);
            yield return null;
        }
        lockpick.transform.position = finalPosition;

        // Open or fail?
        if (target == pieces[unlockingIndex]) {
            ScriptAudio.PlaySound(open);

            // The piece opens.
            target.Open();

            // Move to the next piece.
            unlockingIndex++;

            // Completion assumes exactly four pieces: the index passes 3 after the fourth correct
            // pick.
            if (unlockingIndex > 3) {
                // The end.
                StartCoroutine(Pauzicka());
            }
        } else {
            ScriptAudio.PlaySound(fail);

            target.NotOpen(); // Fail

            // Start from the beginning.
            unlockingIndex = 0;

            // Close all opened pieces.
            foreach (ScriptLockpickPiece piece in pieces) {
                // The failed piece is skipped here because NotOpen already handled its own
                // animation.
                if (piece != target) {
                    piece.Close();
                }
            }
        }
    }
}
