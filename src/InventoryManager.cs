using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds stacked items, rebuilds the slot UI and copies contents into the save data as JSON.
/// </summary>
public class InventoryManager : MonoBehaviour
{
    public static InventoryManager Instance;
    public List<ItemData> Items = new List<ItemData>();

    public Transform ItemContent;
    public GameObject InventoryItem;

    public List<GameObject> ItemsUI = new List<GameObject>();

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        // Replaces slots already in Items and appends the rest; the catch handles an index past
        // the list end. Each loaded stack finds its item asset by Id, as the saved reference
        // holds only for the session that saved it. The loaded items then get their slots.
        Object[] assets = Resources.FindObjectsOfTypeAll(typeof(Item));
        for (int i = 0; i < SaveManager.Instance.data.ItemsInInventory.Count; i++)
        {
            try
            {
                Items[i] = JsonUtility.FromJson<ItemData>(SaveManager.Instance.data.ItemsInInventory[i]);
            }
            catch (System.Exception)
            {
                Items.Add(JsonUtility.FromJson<ItemData>(SaveManager.Instance.data.ItemsInInventory[i]));
            }
            foreach (Item item in assets)
            {
                if (item.Id == Items[i].id) Items[i].data = item;
            }
        }
        ListItems();
    }

    public void AddItem(Item item)
    {
        // Same item asset adds to the existing stack; the whole stack entry is replaced, not
        // edited in place.
        if (ContaintItem(item, out var index))
        {
            Items[index] = new ItemData(Items[index].amount + item.amount, item);
        }
        else
        {
            Items.Add(new ItemData(item.amount, item));
        }

        ListItems();
    }

    public bool ContaintItem(Item item, out int index)
    {
        index = -1;

        for (int i = 0; i < Items.Count; i++)
        {
            if (Items[i].data == item)
            {
                index = i;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Destroys and recreates every slot, then writes each item to the save list, overwriting or
    /// appending by index.
    /// </summary>
    public void ListItems()
    {
		// Clean content
		foreach (var item in ItemsUI)
		{
			Destroy(item);
		}
        ItemsUI.Clear();

		// spawn new items
		foreach (var item in Items)
        {
            GameObject obj = Instantiate(InventoryItem, ItemContent);
            obj.GetComponent<ItemSlot>().SetNewSlot(item.data.itemName, item.amount, item.data.icon, item);
            ItemsUI.Add(obj);
        }

		// Save entries beyond Items.Count are never removed.
		for (int i = 0; i < Items.Count; i++)
		{
            try
            {
                SaveManager.Instance.data.ItemsInInventory[i] = JsonUtility.ToJson(Items[i]);
            }
            catch
            {
                SaveManager.Instance.data.ItemsInInventory.Add(JsonUtility.ToJson(Items[i]));
            }
		}
	}
}
