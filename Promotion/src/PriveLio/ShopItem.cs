namespace PriveLio
{
	/// <summary>
	/// A product of the shop catalogue and what buying it gives.
	/// </summary>
	public class ShopItem
	{
		public string id;
		public bool consumable;
		public InventoryItem[] rewards;

		public ShopItem( string id, bool consumable, params InventoryItem[] rewards )
		{
			this.id = id;
			this.consumable = consumable;
			this.rewards = rewards;
		}

		/// <summary>
		/// The product's id in this build's store, e.g. "googlestore.gemx900".
		/// </summary>
		public string GetPriceID()
		{
			return string.Format( "{0}.{1}", PriveLio.Context.UncleBill.storeType, id ).ToLower();
		}
	}
}
