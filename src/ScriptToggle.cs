using UnityEngine;

/// <summary>
/// Shows either its on or its off look.
/// </summary>
public class ScriptToggle : MonoBehaviour {

    [SerializeField]
    private GameObject on;

    [SerializeField]
    private GameObject off;

    public bool IsOn {
        get {
            return on.activeSelf;
        }
        set {
            on.SetActive(value);
            off.SetActive(!value);
        }
    }
}
