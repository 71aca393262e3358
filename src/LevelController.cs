using SmartLocalization;
using UnityEngine;

/// <summary>
/// Root of a level prefab. Progress persists in PlayerPrefs keyed by the environment (e.g.
/// "Level.AbandonedAttic.TotalScore"), so every copy of the prefab shares it.
/// </summary>
public class LevelController : MonoBehaviour {

    // Levels in map order.
    public enum EnviromentType {
        AbandonedAttic,
        MayorsMansion,
        AntiqueMansion,
        DirectorsMansion,
        CityMuseum,
        OldCastle,
        CentralBank
    }

    public const int MaxReputation = 5;


    // Properties

    [SerializeField]
    private EnviromentType enviroment;

    [SerializeField]
    private int minReputation;

    [SerializeField]
    private ConversationData[] unlockConversation;

    // Ascending totals of TotalScore that earn the stars.
    [SerializeField]
    private int[] starScores;


    // Methods

    public EnviromentType Enviroment {
        get {
            return enviroment;
        }
    }

    public int MinReputation {
        get {
            return minReputation;
        }
    }

    public ConversationData[] UnlockConversation {
        get {
            return unlockConversation;
        }
    }

    public string Name {
        get {
            return LanguageManager.Instance.GetTextValue("Level." + enviroment);
        }
    }

    public bool isLocked {
        get {
            return PlayerData.TotalReputation < minReputation;
        }
    }

    public bool isUnlocked {
        get {
            return !isLocked;
        }
    }

    public int TotalScore {
        get {
            return PlayerPrefs.GetInt(Key("TotalScore"), 0);
        }
        set {
            PlayerPrefs.SetInt(Key("TotalScore"), value);
        }
    }

    public int HighScore {
        get {
            return PlayerPrefs.GetInt(Key("HighScore"), 0);
        }
        set {
            PlayerPrefs.SetInt(Key("HighScore"), value);
        }
    }

    public bool UnlockConversationDisplayed {
        get {
            return PlayerPrefs.GetInt(Key("UnlockConversationDisplayed"), 0) == 1;
        }
        set {
            PlayerPrefs.SetInt(Key("UnlockConversationDisplayed"), value ? 1 : 0);
        }
    }

    public bool RewardItemDisplayed {
        get {
            return PlayerPrefs.GetInt(Key("RewardItemDisplayed"), 0) == 1;
        }
        set {
            PlayerPrefs.SetInt(Key("RewardItemDisplayed"), value ? 1 : 0);
        }
    }

    // Stars earned by TotalScore.
    public int Reputation {
        get {
            int target, left;
            return GetStars(TotalScore, out target, out left);
        }
    }

    // Score between the last earned star and the next one; 0 with all stars.
    public int ScoreTarget {
        get {
            int target, left;
            GetStars(TotalScore, out target, out left);
            return target;
        }
    }

    // Score still missing to the next star; 0 with all stars.
    public int ScoreLeft {
        get {
            int target, left;
            GetStars(TotalScore, out target, out left);
            return left;
        }
    }

    /// <summary>
    /// Stars that a total score reaches, with the score between the last reached star and the next
    /// one (target) and the part of it still missing (left); both 0 once every star is reached.
    /// E.g. stars at 500 and 1500 with a total of 700: one star, target 1000, left 800.
    /// </summary>
    public int GetStars(int totalScore, out int target, out int left) {
        int stars = 0;
        while (stars < starScores.Length && totalScore >= starScores[stars]) {
            stars++;
        }

        if (stars < starScores.Length) {
            int previous = (stars > 0) ? starScores[stars - 1] : 0;
            target = starScores[stars] - previous;
            left = starScores[stars] - totalScore;
        } else {
            target = 0;
            left = 0;
        }
        return stars;
    }


    // Private implementation

    private string Key(string name) {
        return "Level." + enviroment + "." + name;
    }
}
