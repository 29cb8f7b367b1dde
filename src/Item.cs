/*
 * Item asset holding name, icon, description and the amount added per pickup.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Item", menuName = "Item/Create New Inventory Item")]
[System.Serializable]
public class Item : BaseScriptableObject
{
	public string itemName;
	public Sprite icon;
	[TextArea] public string descripiton;
	public int amount = 1;
}
