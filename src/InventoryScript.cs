/*
 * Flips the inventory panel's active state on each ToggleInventory call.
 */
using UnityEngine;

public class InventoryScript : MonoBehaviour
{
    [SerializeField] private GameObject inventoryGM;

	public void ToggleInventory()
    {
        inventoryGM.SetActive(!inventoryGM.activeSelf);
    }
}
