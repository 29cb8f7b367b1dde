/*
 * Shows the item's icon as this object's sprite on waking.
 */
using UnityEngine;

[RequireComponent(typeof(MagneticObjectOnGround))]
public class ItemOnGround : MonoBehaviour
{
	public Item item;

	private void Awake()
	{
		GetComponent<SpriteRenderer>().sprite = item.icon;
	}
}
