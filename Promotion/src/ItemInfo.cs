using UnityEngine;

public enum ItemType
{
	YUMYUM,
	UNDO
}

/// <summary>
/// Sits on a store button: what it sells, its price in gems and how many it gives.
/// </summary>
public class ItemInfo : MonoBehaviour
{
	public ItemType itemType;
	public int price;
	public int reward;
}
