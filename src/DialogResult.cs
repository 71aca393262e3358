/*
 * Level result dialog. Show stores the level and the three score parts, zeroes the text fields and
 * prepares the target bar and continue button. Once the dialog is shown, AnimScore counts the
 * numbers up over about one second and adds the total to the level's running total. On a new high
 * score it also pops in a record badge and shakes the dialog. It then reveals the continue button.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DialogResult : DialogBase
{
    [SerializeField]
    private ScreenBase screenGame;

    [SerializeField]
    private TextMeshPro headerText;

    [SerializeField]
    private ScriptTargetbar targetbar;

    [SerializeField]
    private TextMeshPro scoreText;

    [SerializeField]
    private TextMeshPro accuracyBonusText;

    [SerializeField]
    private TextMeshPro timeBonusText;

    [SerializeField]
    private TextMeshPro totalScoreText;

    [SerializeField]
    private tk2dSprite newRecordSprite;

    [SerializeField]
    private TextMeshPro newRecordText;

    [SerializeField]
    private AudioClip newRecordSound;

    [SerializeField]
    private ScriptScale buttonContinue;

    [SerializeField]
    private AudioClip scoreCountSound;

    private LevelController levelPrefab;

    private int score;
    private int accuracyBonus;
    private int timeBonus;

    public void Show(LevelController levelPrefab, int score, int accuracyBonus, int timeBonus)
    {
        this.headerText.text = levelPrefab.Name;

        this.levelPrefab = levelPrefab;
        this.score = score;
        this.accuracyBonus = accuracyBonus;
        this.timeBonus = timeBonus;

        // The record badge and all counters are hidden or zeroed on every Show, so each count-up
        // starts from a blank state.
        newRecordSprite.gameObject.SetActive(false);
        scoreText.text = "0";
        accuracyBonusText.text = "0";
        timeBonusText.text = "0";
        totalScoreText.text = "0";

        this.targetbar.Init(levelPrefab);

        this.buttonContinue.Init();

        Show();
    }

    protected override void OnShown()
    {
        base.OnShown();

        StartCoroutine(AnimScore());
    }

    private IEnumerator AnimScore()
    {
        ScriptAudio.PlaySound(scoreCountSound);
        // t rises by the frame time, so the count-up lasts about one second; each part is lerped
        // and truncated on its own, so the shown total can trail the real sum until the final
        // values are written.
        for (float t = 0; t < 1; t += Time.deltaTime)
        {
            int s = (int)Mathf.Lerp(0, score, t);
            scoreText.text = s.ToString();

            int aB = (int)Mathf.Lerp(0, accuracyBonus, t);
            accuracyBonusText.text = aB.ToString();

            int tB = (int)Mathf.Lerp(0, timeBonus, t);
            timeBonusText.text = tB.ToString();

            totalScoreText.text = (s + aB + tB).ToString();

            targetbar.SetScore(s + aB + tB);

            yield return null;
        }
        scoreText.text = score.ToString();
        accuracyBonusText.text = accuracyBonus.ToString();
        timeBonusText.text = timeBonus.ToString();

        var totalScore = score + accuracyBonus + timeBonus;
        totalScoreText.text = totalScore.ToString();

        targetbar.SetScore(totalScore);

        // The level's TotalScore grows by every result shown, while HighScore is replaced only
        // when it is beaten.
        levelPrefab.TotalScore += totalScore;
        // Strict comparison: equalling the old high score neither updates it nor plays the record
        // effect.
        if (levelPrefab.HighScore < totalScore)
        {
            var finalColor1 = Color.white;
            var startColor1 = new Color(Color.white.r, Color.white.g, Color.white.b, 0);
            // The record text keeps its own RGB; only its alpha is animated from 0 to 1.
            var finalColor2 = new Color(newRecordText.color.r, newRecordText.color.g, newRecordText.color.b, 1);
            var startColor2 = new Color(newRecordText.color.r, newRecordText.color.g, newRecordText.color.b, 0);

            levelPrefab.HighScore = totalScore;

            newRecordSprite.gameObject.SetActive(true);
            ScriptAudio.PlaySound(newRecordSound);
            for (float t = 0; t < 1; t += 4.0f * Time.deltaTime)
            {
                newRecordSprite.transform.localScale = Vector3.Lerp(Vector3.one * 3, Vector3.one, t);
                newRecordSprite.color = Color.Lerp(startColor1, finalColor1, t);
                newRecordText.color = Color.Lerp(startColor2, finalColor2, t);

                yield return null;
            }
            newRecordSprite.transform.localScale = Vector3.one;
            newRecordSprite.color = finalColor1;
            newRecordText.color = finalColor2;

            for (float t = 0; t < 1; t += 2.0f * Time.deltaTime)
            {
                // Shake amplitude falls linearly from 10 to 0 over about half a second; afterwards
                // the dialog is put back at the world origin, not at its earlier position.
                var magnitude = 10.0f * (1.0f - t);
                this.transform.position = Vector3.right * Random.Range(-magnitude, magnitude) + Vector3.up * Random.Range(-magnitude, magnitude);

                yield return null;
            }
            this.transform.position = Vector3.zero;
        }

        buttonContinue.Show(4);
    }
}
