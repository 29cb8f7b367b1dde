/*
 * Item tooltip: Awake exposes the latest instance through Instance. ShowItemInfo fills the name,
 * amount, description and icon from an ItemData and shows the window, and UnShowItemInfo hides it.
 * Update moves the window to the mouse position every frame, even while it is hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class InfoPopItem : MonoBehaviour
{
    #region Variables
    [SerializeField] private TextMeshProUGUI itemName;
    [SerializeField] private TextMeshProUGUI itemAmount;
    [SerializeField] private TextMeshProUGUI itemDescription;
    [SerializeField] private Image itemIcon;

    [SerializeField] private GameObject InfoWindow;

    public static InfoPopItem Instance;
    #endregion
    
    #region Methods
    private void Awake()
    {
        Instance = this;
    }

    private void Update()
    {
        InfoWindow.transform.position = Input.mousePosition;
    }

    public void ShowItemInfo(ItemData item)
    {
        itemName.text = item.data.itemName;
        itemAmount.text = item.amount.ToString();
        itemDescription.text = item.data.descripiton;
        itemIcon.sprite = item.data.icon;
        InfoWindow.SetActive(true);
    }

    public void UnShowItemInfo()
    {
        InfoWindow.SetActive(false);
    }
    #endregion
}
