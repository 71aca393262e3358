using System.Collections;
using System.Collections.Generic;
using SmartLocalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Component attached to the orange bar with hints.
/// </summary>
public class ScriptItembar : MonoBehaviour {

    public delegate void OnItemCollectedEventHandler();


    // Properties
    [SerializeField]
    private ScriptItembarItem[] itembarItems;


    // Member variables

    // Remanining list of all items
    private List<ScriptItem> ItemList;

    // Number of items left to collect.
    public int ItemsLeft {
        get {
            // While the list still has items every slot is assumed filled, so the count is list
            // plus slots.
            if (ItemList.Count > 0) {
                // Items remain in the list, all slots are filled
                return ItemList.Count + itembarItems.Length;
            }

            // List of items is empty...
            int count = 0;
            foreach (ScriptItembarItem itembarItem in itembarItems) {
                // ... count only existent items.
                if (itembarItem.Item != null) {
                    count++;
                }
            }
            return count;
        }
    }


    // Events

    public event OnItemCollectedEventHandler OnItemCollected;


    // Methods

    /// <summary>
    /// Start of game. Fills the slots in the bar with random items.
    /// </summary>
    /// <param name="itemList">List of items to collect.</param>
    public void Init(List<ScriptItem> itemList) {
        ItemList = itemList;

        // The list passed in is consumed: items are removed from the caller's list as the slots
        // are filled. It must hold at least as many items as there are slots.
        foreach (ScriptItembarItem itembarItem in itembarItems) {
            // Initialize the item bar.
            itembarItem.Init(PopRandomItem());
        }
    }

    public void Show() {
        StartCoroutine(AnimShow());
    }

    IEnumerator AnimShow() {
        foreach (ScriptItembarItem itembarItem in itembarItems) {
            yield return new WaitForSeconds(0.1f); // Slide in with small delay.
            itembarItem.Show();
        }
    }

    /// <summary>
    /// Gets random item from the bar.
    /// </summary>
    /// <returns></returns>
    public ScriptItem GetRandomActiveItem() {
        // Starts at a random slot and walks forward cyclically to the first filled one; if all are
        // empty, it returns null.
        int startIndex = Random.Range(0, itembarItems.Length); // Random index of slot.
        for (int i = 0; i < itembarItems.Length; i++) {
            if (itembarItems[startIndex].Item != null) {
                break; // Slot is active. Start hint from this one.
            }
            startIndex = (startIndex + 1) % itembarItems.Length; // Item not found, try next one.
        }
        return itembarItems[startIndex].Item; // Hint pops out from this item.
    }

    /// <summary>
    /// Removes and return one randomly selected item from the list of remaining items.
    /// </summary>
    /// <returns>Random item in the list.</returns>
    private ScriptItem PopRandomItem() {
        int index = Random.Range(0, ItemList.Count);
        ScriptItem result = ItemList[index];
        ItemList.RemoveAt(index);
        return result;
    }

    /// <summary>
    /// Collects one item.
    /// </summary>
    /// <param name="item"></param>
    public void Collect(ScriptItem item) {
        // Can be collected only one of the items in the bar
        foreach (ScriptItembarItem itembarItem in itembarItems) {
            // Items not currently in the bar are ignored, so clicking them does nothing.
            if (itembarItem.Item == item) {
                item.collider.enabled = false;
                // The sorting order is raised so the item draws above the scene while it flies to
                // the bar.
                item.GetComponent<Renderer>().sortingOrder = 100;

                StartCoroutine(AnimCollect(itembarItem));
            }
        }
    }

    private IEnumerator AnimCollect(ScriptItembarItem itembarItem) {
        for (float t = 0; t < 1; t += Time.deltaTime * 2) {
            itembarItem.Item.transform.localScale = myTween.easeOutBack(Vector3.one, Vector3.one * 2, t);
            yield return null;
        }

        Vector3 startPosition = itembarItem.Item.transform.position;
        for (float t = 0; t < 1; t += Time.deltaTime * 2) {
            itembarItem.Item.transform.localScale = Vector3.Lerp(Vector3.one * 2, Vector3.one, t);
            itembarItem.Item.transform.position = Vector3.Lerp(startPosition, itembarItem.ImagePosition, t);
            yield return null;
        }

        // The item is destroyed before the slot hides; HandleOnHide refills the slot only after
        // the slide-out finishes.
        Destroy(itembarItem.Item.gameObject);
        itembarItem.Hide();
    }

    /// <summary>
    /// Event handler when a slot of the bar is hidden.
    /// </summary>
    private void HandleOnHide(ScriptItembarItem sender) {
        // Once the list is empty the slot stays hidden, but its Item still points to the destroyed
        // object, which Unity treats as null in ItemsLeft.
        if (ItemList.Count > 0) {
            // Re-run this slot with another hint.
            sender.Init(PopRandomItem());
            sender.Show();
        }

        if (OnItemCollected != null) {
            OnItemCollected();
        }
    }


    // Private implementation

    void Awake() {
        foreach (ScriptItembarItem itembarItem in itembarItems) {
            itembarItem.OnHide += HandleOnHide;
        }
    }
}
