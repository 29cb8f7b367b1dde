/// <summary>
/// One inventory stack: an item asset and how many are held.
/// </summary>
[System.Serializable]
public class ItemData
{
	public int amount;
	public Item data;
	// The asset's Id, by which a saved stack finds its asset again in a later session.
	public string id;

	public ItemData(int amountOfItem, Item item)
	{
		amount = amountOfItem;
		data = item;
		id = item.Id;
	}
}
