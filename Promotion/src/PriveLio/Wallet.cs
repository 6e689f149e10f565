using UnityEngine;

namespace PriveLio
{
	/// <summary>
	/// What the player holds, kept in PlayerPrefs under "Wallet.&lt;item id&gt;", so it lasts
	/// between runs once saved.
	/// </summary>
	public static class Wallet
	{
		private const string KEY_PREFIX = "Wallet.";

		/// <summary>
		/// Null for an item never held.
		/// </summary>
		public static InventoryItem Get( string id )
		{
			if( !PlayerPrefs.HasKey( KEY_PREFIX + id ) ) return null;
			return new InventoryItem( id, GetItemCount( id ) );
		}

		public static int GetItemCount( string id )
		{
			return PlayerPrefs.GetInt( KEY_PREFIX + id );
		}

		public static void Gain( string id, int count )
		{
			PlayerPrefs.SetInt( KEY_PREFIX + id, GetItemCount( id ) + count );
		}

		public static void Gain( ShopItem shopItem )
		{
			foreach( InventoryItem reward in shopItem.rewards )
			{
				Gain( reward.itemId, reward.count );
			}
		}

		public static void Use( string id, int count )
		{
			Gain( id, -count );
		}

		public static void Save()
		{
			PlayerPrefs.Save();
		}
	}
}
