/*
 * Fixes the store this build sells through and a catalogue of four products. Lookups search the
 * catalogue in order, either by catalogue id or by store price id. ShopItem.GetPriceID derives the
 * price id from storeType, so changing storeType changes every price id. Array.Find returns null
 * when nothing matches.
 */
using System;

namespace PriveLio.Context
{
	/// <summary>
	/// This build's store and its shop catalogue.
	/// </summary>
	public static class UncleBill
	{
		public static PlatformContext.StoreType storeType = PlatformContext.StoreType.GoogleStore;

		private static ShopItem[] shopItems = new ShopItem[]
		{
			new ShopItem( "adfree", false, new InventoryItem( "adfree", 1 ) ),
			new ShopItem( "gemx900", true, new InventoryItem( "gem", 900 ) ),
			new ShopItem( "gemx4950", true, new InventoryItem( "gem", 4950 ) ),
			new ShopItem( "gemx10800", true, new InventoryItem( "gem", 10800 ) )
		};

		public static ShopItem GetShopItemByID( string id )
		{
			return Array.Find( shopItems, item => item.id == id );
		}

		public static ShopItem GetShopItemByPriceID( string priceId )
		{
			return Array.Find( shopItems, item => item.GetPriceID() == priceId );
		}
	}
}
