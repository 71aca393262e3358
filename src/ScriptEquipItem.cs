using System.Collections;
using UnityEngine;

/// <summary>
/// Component attached to the star attached to the item itself.
/// </summary>
public class ScriptEquipItem : MonoBehaviour {

    [SerializeField]
    private LevelController unlockEnviroment;

    [SerializeField]
    private ScriptToggle toggle;

    [SerializeField]
    private AudioClip equipSound;


    void OnEnable() {
        // Check if item is unlocked
        toggle.gameObject.SetActive(unlockEnviroment.isUnlocked);

        // Three states: not enough reputation keeps it hidden, already shown keeps it visible, and
        // the first full-reputation visit plays the equip animation once.
        if (toggle.gameObject.activeSelf) {
            // Check if item is equiped
            if (unlockEnviroment.Reputation < LevelController.MaxReputation) {
                // Item is not equiped and make it invisible.
                toggle.IsOn = false;
                GetComponent<SpriteRenderer>().enabled = false;
            } else if (unlockEnviroment.RewardItemDisplayed) {
                // Item is equiped and make it visible.
                toggle.IsOn = true;
                GetComponent<SpriteRenderer>().enabled = true;
            } else {
                // Item is not equiped, but all stars are collected.
                toggle.IsOn = false;
                GetComponent<SpriteRenderer>().enabled = false;


                // Mark the reward item as displayed, so this happens only once.
                unlockEnviroment.RewardItemDisplayed = true;

                // Equip simulation
                StartCoroutine(AnimShow());
            }
        } else {
            // Item is not unlocked and make it invisible.
            GetComponent<SpriteRenderer>().enabled = false;
        }
    }

    IEnumerator AnimShow() {
        // The fade starts after half a second, fading from transparent to opaque over about 0.5 s.
        yield return new WaitForSeconds(0.5f);

        // Equip item now!
        Color startColor = new Color(Color.white.r, Color.white.g, Color.white.b, 0f);
        Color finalColor = Color.white;
        SpriteRenderer renderer = GetComponent<SpriteRenderer>();
        ScriptAudio.PlaySound(equipSound);
        toggle.IsOn = true;
        renderer.enabled = true;
        for (float t = 0; t < 1; t += 2 * Time.deltaTime) {
            renderer.color = Color.Lerp(startColor, finalColor, t);
            yield return null;
        }
        renderer.color = finalColor;
    }
}
