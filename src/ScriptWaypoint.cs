using UnityEngine;

/// <summary>
/// A level's spot on the map. It stays active so the map counts every level; its marker shows only
/// while the level is unlocked.
/// </summary>
public class ScriptWaypoint : MonoBehaviour {

    public delegate void OnClickEventHandler();


    // Properties

    [SerializeField]
    private LevelController level;

    [SerializeField]
    private DialogPlay dialogPlay;

    [SerializeField]
    private GameObject marker;


    // Methods

    public bool Displayed {
        get {
            return level.isUnlocked;
        }
    }

    /// <summary>
    /// Button message of the marker.
    /// </summary>
    public void OnClick() {
        if (OnClicked != null) {
            OnClicked();
        }

        dialogPlay.Show(level);
    }


    // Events

    public event OnClickEventHandler OnClicked;


    // Private implementation

    void OnEnable() {
        marker.SetActive(Displayed);
    }
}
