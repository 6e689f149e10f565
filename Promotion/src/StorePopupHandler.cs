/*
 * Runs the store popup, and every time it opens it refreshes the gem total and the remove-ads
 * groups and selects the item tab. Item buttons spend gems from Wallet once ConfirmPopup returns
 * true. Gem packs and remove-ads go through Store.UncleBill.AskForBuy while the scene is locked,
 * and the purchase callback releases that lock. Each grant is followed by Wallet.Save and a
 * refresh of the label or group it affects, so the popup shows Wallet state instead of keeping
 * counts of its own. Restore grants again the non-consumable products the wallet lacks.
 */
using UnityEngine;
using System;
using PriveLio;
using PriveLio.Diagnostics;
using BMCommon;

public class StorePopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase 
{
	//----------------------------------------------------------------------------------------------------
	// Enumerations
	//----------------------------------------------------------------------------------------------------
	private enum TAB
	{
		/// <summary>
		/// ITEM is 0 and GEM is 1. UpdateTabs compares these indices with positions in tabs and
		/// tabContents, and COUNT is 2.
		/// </summary>
		ITEM,
		GEM,
		COUNT
	}


	//----------------------------------------------------------------------------------------------------
	// Inspector Memeber
	//----------------------------------------------------------------------------------------------------
	[SerializeField] private Camera cam;
	[SerializeField] private GameObject curtain;

	/// <summary>
	/// Shown when the wallet holds at least one adfree item, with notPurchasedGroup shown
	/// otherwise. UpdateRemoveAdsUI keeps exactly one of the two active.
	/// </summary>
	public GameObject purchasedGroup;
	public GameObject notPurchasedGroup;

	public CountAnimation totalGemCountLabel;

	/// <summary>
	/// tabs[i] and tabContents[i] go together: UpdateTabs walks tabs by index and reads tabContents
	/// at the same index, so tabContents needs at least as many entries.
	/// </summary>
	public tk2dUIToggleButton[] tabs;
	public GameObject[] tabContents;


	//----------------------------------------------------------------------------------------------------
	// Lyfecycle Methods
	//----------------------------------------------------------------------------------------------------
	private void Awake()
	{
		CheckInspectorMember();
	}


	//---------------------------------------------------------------------------------------------------
	// Implement IPopupWnd
	//---------------------------------------------------------------------------------------------------
	public void DoDataExchange()
	{
		;
	}

	/// <summary>
	/// param is not read. Each opening rebuilds the shown state from Wallet and returns the view to
	/// the item tab.
	/// </summary>
	public void OnEnterPopup( object param ) 
	{
		UpdateTotalGemCountLabel();
		UpdateRemoveAdsUI();
		UpdateTabs( TAB.ITEM );
	}

	public void OnLeavePopup()
	{
	}


	//----------------------------------------------------------------------------------------------------
	// Common Methods
	//----------------------------------------------------------------------------------------------------
	private void OnClickClose()
	{
		BMSoundHelper.Play( "button" );
		Scene.ClosePopup( "StorePopup" );
	}
	/// <summary>
	/// The price comes from the ItemInfo on the clicked button and is checked before confirmation
	/// is asked for. With 50 gems and a price of 100, it plays the error sound, shakes the button
	/// and stops, and nothing is spent.
	/// </summary>
	private void OnClickBuyYumYum( tk2dUIItem item )
	{
		ItemInfo info = item.GetComponent<ItemInfo>();

		if( Wallet.GetItemCount( "gem" ) < info.price )
		{
			BMSoundHelper.Play( "geh" );
			item.gameObject.Shake( 1f, Vector2.right );
			return;
		}

		object[] param = new object[]{ "STORE", info };
			
		// The callback runs when ConfirmPopup closes, and the purchase goes ahead only when the
		// popup returns true. info is captured so that the item confirmed is the one bought.
		Scene.ShowPopup( "ConfirmPopup", param, ( object p ) => {
			if( (bool)p == true )
			{
				ProcessConfirmPopupCallBack( info );
			}
		});
	}
	/// <summary>
	/// Uses the same balance check and confirm flow as OnClickBuyYumYum. What is bought is decided
	/// by the clicked button's ItemInfo, not by the method name.
	/// </summary>
	private void OnClickBuyUndo( tk2dUIItem item )
	{
		ItemInfo info = item.GetComponent<ItemInfo>();

		if( Wallet.GetItemCount( "gem" ) < info.price )
		{
			BMSoundHelper.Play( "geh" );
			item.gameObject.Shake( 1f, Vector2.right );
			return;
		}

		object[] param = new object[]{ "STORE", info };
			
		Scene.ShowPopup( "ConfirmPopup", param, ( object p ) => {
			if( (bool)p == true )
			{
				ProcessConfirmPopupCallBack( info );
			}
		});
	}
	private void OnClickBuyGem900()
	{
		BMSoundHelper.Play( "button" );
		BuyGem( 900 );
	}
	private void OnClickBuyGem4950()
	{
		BMSoundHelper.Play( "button" );
		BuyGem( 4950 );
	}
	private void OnClickBuyGem10800()
	{
		BMSoundHelper.Play( "button" );
		BuyGem( 10800 );
	}
	private void OnClickShowYumYumInfo()
	{
		BMSoundHelper.Play( "button" );
		Scene.ShowPopup( "StoreItemInfoPopup", "YUMYUM" );
	}
	private void OnClickShowUndoInfo()
	{
		BMSoundHelper.Play( "button" );
		Scene.ShowPopup( "StoreItemInfoPopup", "UNDO" );
	}
	private void OnClickBuyRemoveAds()
	{
		BMSoundHelper.Play( "button" );
		// The lock stays until the AskForBuy callback unlocks it, whether the purchase succeeds or
		// fails.
		Scene.Lock( "Loading..." );

		ShopItem shopItem = PriveLio.Context.UncleBill.GetShopItemByID( "adfree" );
		Store.UncleBill.AskForBuy( shopItem.GetPriceID(), shopItem.consumable, (bool success) => {
			// Unlocking comes first in the callback so that a failed purchase also releases the
			// loading lock.
			Scene.Unlock();

			if( success == true )
			{
				PriveLio.Context.AdManager.Stop();
				// Grants the first reward's count under shopItem.id. UpdateRemoveAdsUI then reads
				// the adfree count to switch the groups.
				Wallet.Gain( shopItem.id, shopItem.rewards[0].count );
				Wallet.Save();
				UpdateRemoveAdsUI();

				// The director is found by its hierarchy path, so renaming or moving that object
				// changes what DeInitialize receives.
				GameObject director = GameObject.Find( "1.Director/Director" );
				ResumeAdManager.DeInitialize( director );
			}
		});
	}
	private void OnClickRestore()
	{
		BMSoundHelper.Play( "button" );
		Scene.Lock( "Loading..." );

		// The callback gets price ids, and each one is mapped back to a ShopItem. A null array
		// skips the loop but still sets the restored flag below.
		Store.UncleBill.RestoreAllPurchases( (string[] items) => {

		Scene.Unlock();

		if (items != null) 
		{
			for (int index = 0; index < items.Length; index++) 
			{
				ShopItem shopItem = PriveLio.Context.UncleBill.GetShopItemByPriceID (items [index]);

				// Only non-consumable products are restored, and only when the wallet holds none
				// of their first reward item, so restoring twice does not grant twice. Consumables
				// and unknown price ids are logged and skipped.
				if (shopItem != null && shopItem.consumable == false) 
				{
					InventoryItem getItem = Wallet.Get( shopItem.rewards[0].itemId );

					if (getItem == null || getItem.count == 0) 
					{
						Wallet.Gain( shopItem );
						Wallet.Save();
						UpdateRemoveAdsUI();
					}
				} 
				else 
				{
					Debug.Log ("UncleBill.UpdateInventory Skipping Item : " + items [index]);
				}
			}
		}

		// Written on every restore callback, whether or not anything was granted.
		PlayerPrefs.SetInt ("PriveLioPlatform.UncleBill.Restored", 1);
		});
	}
	private void OnClickItemTab()
	{
		BMSoundHelper.Play( "button" );
		UpdateTabs( TAB.ITEM );
	}
	private void OnClickGemTab()
	{
		BMSoundHelper.Play( "button" );
		UpdateTabs( TAB.GEM );
	}
	

	//----------------------------------------------------------------------------------------------------
	// Helper Methods
	//----------------------------------------------------------------------------------------------------
	private void BuyGem( int count )
	{
		// count only builds the product id; for example, 4950 gives gemx4950. The gems added come
		// from that product's rewards[0].count, which can differ from count.
		Scene.Lock( "Loading..." );

		string product = string.Format( "gemx{0}", count );

		ShopItem shopItem = PriveLio.Context.UncleBill.GetShopItemByID( product );
		// As with the remove-ads purchase, success also stops ads and calls
		// ResumeAdManager.DeInitialize, and it tells PlaySceneHandler to recompute UI positions.
		Store.UncleBill.AskForBuy( shopItem.GetPriceID(), shopItem.consumable, (bool success) => {
			Scene.Unlock();

			if( success == true )
			{
				PriveLio.Context.AdManager.Stop();
				Wallet.Gain( "gem", shopItem.rewards[0].count );
				Wallet.Save();

				UpdateTotalGemCountLabel();
				Scene.SendMessage<PlaySceneHandler>( "UpdateUIPosByBannerHieght", null, SendMessageOptions.RequireReceiver );

				GameObject director = GameObject.Find( "1.Director/Director" );
				ResumeAdManager.DeInitialize( director );
			}
		});
	}
	/// <summary>
	/// Runs only after the confirm popup returned true, and the balance was checked in the click
	/// handler before that popup opened. The item id is the lower-case name of info.itemType, so an
	/// enum value named UNDO is stored as undo.
	/// </summary>
	private void ProcessConfirmPopupCallBack( ItemInfo info )
	{
		string itemId = info.itemType.ToString().ToLower();

		Wallet.Use( "gem", info.price );
		Wallet.Gain( itemId, info.reward );
		Wallet.Save();

		UpdateTotalGemCountLabel();
	}
	private void UpdateTotalGemCountLabel()
	{
		totalGemCountLabel.Do( Wallet.GetItemCount( "gem" ) );
	}
	/// <summary>
	/// Turns on the toggle and content whose index equals tabName and turns off all others; for
	/// example, TAB.GEM activates index 1 only.
	/// </summary>
	private void UpdateTabs( TAB tabName )
	{
		for( int i=0; i<tabs.Length; ++i )
		{
			tabs[i].IsOn = ( (int)tabName == i ? true : false );
			tabContents[i].gameObject.SetActive( (int)tabName == i ? true : false );
		}
	}
	private void UpdateRemoveAdsUI()
	{
		// Ownership means a count above zero, so an adfree entry with count 0 shows the
		// not-purchased group.
		bool owned = Wallet.GetItemCount( "adfree" ) > 0;	
		purchasedGroup.SetActive( owned );
		notPurchasedGroup.SetActive( !owned );
	}


	//----------------------------------------------------------------------------------------------------
	// Esacpe Action
	//----------------------------------------------------------------------------------------------------
	private void OnEscape()
	{
		// Closes the popup like the close button but plays no sound.
		Scene.ClosePopup( "StorePopup" );
	}
	
	
	//----------------------------------------------------------------------------------------------------
	// Assertion
	//----------------------------------------------------------------------------------------------------
	private void CheckInspectorMember()
	{
		// Runs from Awake and asserts only cam, curtain and the two remove-ads groups.
		Debugger.Assert( cam != null, "Inspector member cam is null" );
		Debugger.Assert( curtain != null, "Inspector member curtain is null" );
		Debugger.Assert( purchasedGroup != null, "Inspector member purchasedGroup is null" );
		Debugger.Assert( notPurchasedGroup != null, "Inspector member notPurchasedGroup is null" );
	}
}
