/*
 * An item id paired with a count, used by Wallet and by shop rewards.
 */
namespace PriveLio
{
	public class InventoryItem
	{
		public string itemId;
		public int count;

		public InventoryItem( string itemId, int count )
		{
			this.itemId = itemId;
			this.count = count;
		}
	}
}
