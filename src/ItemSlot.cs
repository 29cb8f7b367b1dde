/*
 * Inventory slot that shows an item's name, amount and icon and keeps its ItemData. While the
 * pointer hovers over the slot, it asks the shared InfoPopItem to show that data, and hides it on
 * exit.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ItemSlot : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
	[SerializeField] private TextMeshProUGUI itemName;
	[SerializeField] private TextMeshProUGUI itemAmount;

	[SerializeField] private Image itemIcon;
	public ItemData ItemData;

	public void SetNewSlot(string nameOfItem, int amountOfItem, Sprite iconOfItem, ItemData item)
	{
		itemName.text = nameOfItem;
		itemAmount.text = amountOfItem.ToString();
		itemIcon.sprite = iconOfItem;
		ItemData = item;
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		InfoPopItem.Instance.ShowItemInfo(ItemData);
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		InfoPopItem.Instance.UnShowItemInfo();
	}
}
