using UnityEngine;

/// <summary>
/// Component assigned to each item generated in the game.
/// </summary>
public class ScriptItem : MonoBehaviour {

    // Categories of difficulty
    public enum DifficultyType {
        Easy,
        Medium,
        Hard
    }

    // Categories of number of stars (1..5)
    public enum StarsCount {
        None = 0,
        One,
        Two,
        Three,
        Four,
        Five
    }

    // Properties
    [SerializeField]
    private DifficultyType difficulty;

    [SerializeField]
    private StarsCount starsRequired;

    // Reference to excluded items (let's play fair :-)
    [SerializeField]
    public ScriptItem[] exclude;


    // Member variables

    // Collider
    public Collider collider { get; private set; }


    // Methods
    public string Id {
        // The Id is the part of the object name before the first '-', so copies like "Key-2" share
        // the id "Key"; a name starting with '-' keeps its full name.
        get {
            int index = gameObject.name.IndexOf('-');
            if (index > 0) {
                return name.Substring(0, index);
            }
            return name;
        }
    }

    public string LocalizedKey {
        get {
            return "Item." + Id;
        }
    }

    public DifficultyType Difficulty {
        get {
            return difficulty;
        }
    }

    public StarsCount StarsRequired {
        get {
            return starsRequired;
        }
    }


    // Private implementation

    private void Awake() {
        // Disable collider at the beginning.
        collider = GetComponent<Collider>();
        // Colliders start off so that only items currently shown in the bar can be clicked;
        // ScriptItembarItem.Init turns them on.
        collider.enabled = false;
    }

    private void Update() {
    }
}
