using System;
using UnityEngine;

/// <summary>
/// Puzzle minigame.
/// </summary>
public class ScreenPuzzle : ScreenMinigameBase {

    [SerializeField]
    private ScriptPuzzlePiece[] pieces;

    protected override void OnAwake() {
        base.OnAwake();

        // Delegate puzzle piece events for rotation.
        foreach (ScriptPuzzlePiece piece in pieces) {
            piece.OnRotate += (ScriptPuzzlePiece sender) => {
                // Check if opened
                foreach (ScriptPuzzlePiece other in pieces) {
                    // The puzzle counts as solved only when every piece sits exactly at 0 degrees;
                    // this relies on rotations landing exactly on 0.
                    if (other.transform.localRotation.eulerAngles.z != 0) {
                        // This piece is not rotated back to 0 yet.
                        return;
                    }
                }

                // This is the end, phew!
                StartCoroutine(Pauzicka());
            };
        }
    }

    protected override void OnShow() {
        base.OnShow();

        // Init all the pieces of the puzzle.
        foreach (ScriptPuzzlePiece piece in pieces) {
            piece.Init();
        }
    }
}
