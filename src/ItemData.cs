/// <summary>
/// One inventory stack: an item asset and how many are held.
/// </summary>
[System.Serializable]
public class ItemData
{
	public int amount;
	public Item data;

	public ItemData(int amountOfItem, Item itemD)
	{
		amount = amountOfItem;
		data = itemD;
	}
}
