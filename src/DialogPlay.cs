/*
 * Level preview dialog. Show(levelPrefab) fills in the name, high score, reputation stars and
 * progress toward the next star, then opens the dialog. Pressing Play sets the result. When the
 * dialog turns off with that result, the handler registered in OnAwake passes the stored level to
 * the game screen.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DialogPlay : DialogBase
{
    [SerializeField]
    private ScreenBase screenGame;

    [SerializeField]
    private TextMeshPro headerText;

    [SerializeField]
    private tk2dSprite[] stars;

    [SerializeField]
    private tk2dSprite[] targetArrows;

    [SerializeField]
    private tk2dClippedSprite targetFill;

    [SerializeField]
    private TextMeshPro targetText;

    [SerializeField]
    private TextMeshPro highscoreText;

    private LevelController levelPrefab;

    protected override void OnAwake()
    {
        // Runs on every status change; only a change to Off with a Play result starts the level,
        // so closing the dialog any other way does nothing.
        OnStatusChanged += delegate(DialogBase sender)
        {
            if (sender.CurrentState == DialogBase.State.Off)
            {
                if (sender.ResultState == DialogBase.Result.Play)
                {
                    (screenGame as ScreenGame).Show(levelPrefab);
                }
            }
        };

        base.OnAwake();
    }
    public void Show(LevelController levelPrefab)
    {
        this.levelPrefab = levelPrefab;

        headerText.text = levelPrefab.Name;
        highscoreText.text = levelPrefab.HighScore.ToString();

        var rep = levelPrefab.Reputation;
        // Reputation counts earned stars and is used directly as an index, so it must not exceed
        // the length of stars or targetArrows.
        for (int s = 0; s < rep; s++)
        {
            stars[s].gameObject.SetActive(true);
            targetArrows[s].gameObject.SetActive(false);
        }
        for (int s = rep; s < stars.Length; s++)
        {
            stars[s].gameObject.SetActive(false);
            // Only the first unearned star gets an arrow: with 3 stars and reputation 1, star 1
            // follows the active star 0 and shows an arrow, while star 2 follows the now inactive
            // star 1 and does not.
            if (s == 0 || stars[s - 1].gameObject.activeSelf)
            {
                targetArrows[s].gameObject.SetActive(true);
            }
            else
            {
                targetArrows[s].gameObject.SetActive(false);
            }
        }

        if (rep < stars.Length)
        {
            int remain = levelPrefab.ScoreLeft;
            float max = levelPrefab.ScoreTarget;

            targetText.text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("Dialog.Play.Target"), remain);
            // Fill width is the fraction already scored: a target of 100 with 25 left gives (100 -
            // 25) / 100 = 0.75.
            targetFill.ClipRect = new Rect(0.0f, 0.0f, (max - remain) / max, 1.0f);
        }
        else
        {
            targetText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Dialog.Play.TargetCompleted");
            targetFill.ClipRect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
        }

        Show();
    }

    public void OnPlayPressed()
    {
        ResultState = Result.Play;
    }
}
