using UnityEngine;

/// <summary>
/// Stars of a level and the fill toward its next star, as if a score were added to its total.
/// </summary>
public class ScriptTargetbar : MonoBehaviour {

    [SerializeField]
    private tk2dSprite[] stars;

    [SerializeField]
    private tk2dClippedSprite fill;

    private LevelController level;

    public void Init(LevelController level) {
        this.level = level;

        SetScore(0);
    }

    public void SetScore(int score) {
        int target, left;
        int rep = level.GetStars(level.TotalScore + score, out target, out left);

        for (int s = 0; s < stars.Length; s++) {
            stars[s].gameObject.SetActive(s < rep);
        }

        // Full once every star is reached.
        float progress = (target > 0) ? (float)(target - left) / target : 1f;
        fill.ClipRect = new Rect(0f, 0f, progress, 1f);
    }
}
