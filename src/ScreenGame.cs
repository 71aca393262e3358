using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SmartLocalization;
using TMPro;
using UnityEngine;

/// <summary>
/// Game screen: a copy of a level with its items to find, hints, the pause menu and the result.
/// </summary>
public class ScreenGame : ScreenBase {

    // Properties

    [SerializeField]
    private ScriptItembar itembar;

    [SerializeField]
    private TextMeshPro hintText;

    [SerializeField]
    private TextMeshPro timerText;

    [SerializeField]
    private DialogResult dialogResult;

    [SerializeField]
    private DialogEquip dialogEquip;

    [SerializeField]
    private DialogMiddleman dialogMiddleman;

    [SerializeField]
    private DialogMenu dialogMenu;

    [SerializeField]
    private ScreenBase screenMap;

    [SerializeField]
    private ScreenBase screenGearup;

    [SerializeField]
    private ScreenMiddleman screenMiddleman;


    // Member variables

    private LevelController levelPrefab;

    // Copy of the level prefab played now.
    private GameObject level;

    private int score;
    private int found;
    private int taps;
    private float time;
    private bool finished;


    // Methods

    public void Show(LevelController levelPrefab) {
        this.levelPrefab = levelPrefab;

        if (level != null) {
            Destroy(level);
        }
        level = Instantiate(levelPrefab.gameObject);

        // Items are gathered while the copy is still active, before the inactive screen takes it;
        // in a random order, so either of two items that exclude each other can be the one asked.
        int reputation = levelPrefab.Reputation;
        List<ScriptItem> items = new List<ScriptItem>();
        foreach (ScriptItem item in level.GetComponentsInChildren<ScriptItem>().OrderBy(i => Random.Range(0f, 1f))) {
            tk2dUIItem button = item.GetComponent<tk2dUIItem>();
            button.target = gameObject;
            button.message = "OnItemClick";

            if ((int)item.StarsRequired > reputation || IsExcluded(item, items)) {
                continue;
            }
            items.Add(item);
        }

        level.transform.SetParent(transform);
        // Behind the screen's bar, buttons and dialogs.
        level.transform.SetAsFirstSibling();

        score = 0;
        found = 0;
        taps = 0;
        time = 0f;
        finished = false;

        itembar.Init(items);

        Show();
    }

    /// <summary>
    /// Button message of the level's items.
    /// </summary>
    public void OnItemClick(tk2dUIItem button) {
        ScriptItem item = button.GetComponent<ScriptItem>();

        // Only items waiting in the bar have their collider on; Collect turns it off.
        if (item.collider.enabled) {
            score += Score(item.Difficulty);
            found++;

            itembar.Collect(item);
        }
    }

    /// <summary>
    /// Button message of the hint button.
    /// </summary>
    public void UseHint() {
        ScriptItem item = itembar.GetRandomActiveItem();
        if (PlayerData.Hint > 0 && item != null) {
            PlayerData.RemoveHint();
            StartCoroutine(AnimHint(item));
        }
    }


    // Private implementation

    protected override void OnAwake() {
        base.OnAwake();

        itembar.OnItemCollected += HandleOnItemCollected;

        // The pause menu's exit ends the level.
        dialogMenu.OnStatusChanged += (DialogBase sender) => {
            if (sender.CurrentState == DialogBase.State.Off && sender.ResultState == DialogBase.Result.Exit) {
                screenMap.Show();
            }
        };

        dialogResult.OnStatusChanged += (DialogBase sender) => {
            if (sender.CurrentState == DialogBase.State.Off) {
                // Only the level just played can have earned its reward now.
                if (levelPrefab.Reputation >= LevelController.MaxReputation && !levelPrefab.RewardItemDisplayed) {
                    dialogEquip.Item = levelPrefab.Enviroment;
                    dialogEquip.Show();
                } else if (PlayerData.HasNewConversation() || screenMiddleman.HasNewSpecialConversation()) {
                    dialogMiddleman.Message = LanguageManager.Instance.GetTextValue("Dialog.Middleman.Message");
                    dialogMiddleman.Show();
                } else {
                    screenMap.Show();
                }
            }
        };

        ShowWhenClosed(dialogEquip, screenGearup);
        ShowWhenClosed(dialogMiddleman, screenMiddleman);
    }

    protected override void OnShown() {
        base.OnShown();

        itembar.Show();
    }

    protected override void OnUpdate() {
        base.OnUpdate();

        // Taps and time count only while no dialog is open.
        if (DialogBase.ActiveDialog == null) {
            if (Input.GetMouseButtonDown(0)) {
                taps++;
            }
            time += Time.deltaTime;
        }

        timerText.text = Common.SecondsToTime(time);
        hintText.text = PlayerData.Hint.ToString();
    }

    // Once the dialog has closed, its Play result shows the screen, any other result the map.
    private void ShowWhenClosed(DialogBase dialog, ScreenBase screen) {
        dialog.OnStatusChanged += (DialogBase sender) => {
            if (sender.CurrentState == DialogBase.State.Off) {
                (sender.ResultState == DialogBase.Result.Play ? screen : screenMap).Show();
            }
        };
    }

    private void HandleOnItemCollected() {
        // Two items collected close together both report an empty bar; the result shows once.
        if (finished || itembar.ItemsLeft > 0) {
            return;
        }
        finished = true;

        int accuracyBonus = score * found / taps;
        // 10 points a second under 20 seconds an item.
        int timeBonus = Mathf.Max(0, (int)(10 * (20 * found - time)));

        dialogResult.Show(levelPrefab, score, accuracyBonus, timeBonus);
    }

    private static int Score(ScriptItem.DifficultyType difficulty) {
        switch (difficulty) {
        case ScriptItem.DifficultyType.Medium:
            return 200;
        case ScriptItem.DifficultyType.Hard:
            return 300;
        default:
            return 100;
        }
    }

    // Whether an item already taken for the round excludes this one.
    private static bool IsExcluded(ScriptItem item, List<ScriptItem> taken) {
        foreach (ScriptItem t in taken) {
            if (t.exclude != null && System.Array.IndexOf(t.exclude, item) >= 0) {
                return true;
            }
        }
        return false;
    }

    private IEnumerator AnimHint(ScriptItem item) {
        // Pulses for about a second; stops once the item is being collected or gone.
        for (float t = 0; t < 1; t += Time.deltaTime) {
            if (item == null || !item.collider.enabled) {
                yield break;
            }
            item.transform.localScale = myTween.easePulse(Vector3.one, 0.5f, t);
            yield return null;
        }
        if (item != null && item.collider.enabled) {
            item.transform.localScale = Vector3.one;
        }
    }
}
