/*
 * Tests the store popup against the Wallet item counts. OpenStore adds gems to the Wallet before
 * the popup opens, so the label starts from that amount. Boosters bought with gems go through a
 * ConfirmPopup, and a short gem balance shakes the button instead. Real-money buys count as paid
 * only when their product id is in PriveLio.Store.UncleBill.purchases, which GameTest empties
 * before each test. The tests also check tab switching, the ad-removal state and the per-item info
 * popup.
 */
using PriveLio;
using UnityEngine;
using Xunit;

public class StoreTests : GameTest
{
	private void OpenStore( int gems )
	{
		Wallet.Gain( "gem", gems );
		Scene.ShowPopup( "StorePopup" );
	}

	/// <summary>
	/// The gem label shows the Wallet's gem count with thousands separators, for example "12,345".
	/// </summary>
	private string GemLabel { get { return Child( "gemCount" ).GetComponent<TextMesh>().text; } }

	[Fact]
	public void OpeningShowsGemsItemTabAndAdGroup()
	{
		OpenStore( 12345 );
		Assert.Equal( "12,345", GemLabel );
		Assert.True( Child( "ItemTab" ).GetComponent<tk2dUIToggleButton>().IsOn );
		Assert.False( Child( "GemContent" ).activeSelf );
		Assert.True( Child( "RemoveAds" ).activeSelf );
		Assert.False( Child( "AdsRemoved" ).activeSelf );

		Run( "tap OnClickGemTab" );
		Assert.False( Child( "ItemTab" ).GetComponent<tk2dUIToggleButton>().IsOn );
		Assert.True( Child( "GemContent" ).activeSelf );
		Assert.False( Child( "ItemContent" ).activeSelf );
	}

	[Fact]
	public void BoosterBoughtWithGemsAfterConfirm()
	{
		OpenStore( 800 );
		// With 800 gems the YumYum buy opens a confirmation, while with 499 it does not (see
		// TooFewGemsShakesTheButton). So the price these tests imply lies between 500 and 800.
		Run( "tap OnClickBuyYumYum YumYumButton" );
		Assert.Equal( "ConfirmPopup", Scene.TopPopup.name );
		Assert.Equal( "Yum Yum x1,500", Child( "title" ).GetComponent<TextMesh>().text );
		Run( "tap OnClickClose" );
		Assert.Equal( 800, Wallet.GetItemCount( "gem" ) );
		// Closing the confirmation spends nothing, and Wallet.Get gives null for an item that was
		// never granted.
		Assert.Null( Wallet.Get( "yumyum" ) );

		Run( "tap OnClickBuyUndo UndoButton", "tap OnClickOk", "wait 0.1" );

		Assert.Equal( "StorePopup", Scene.TopPopup.name );
		// Confirming the undo buy takes 800 down to 500 gems, so 300 gems buy the 5 undos counted
		// below.
		Assert.Equal( 500, Wallet.GetItemCount( "gem" ) );
		Assert.Equal( 5, Wallet.GetItemCount( "undo" ) );
		Assert.Equal( "500", GemLabel );
		// The purchase is written to the PlayerPrefs file named by the PLAYERPREFS variable, as a
		// tab-separated "Wallet.undo" entry.
		Assert.Contains( "Wallet.undo\t5", System.IO.File.ReadAllText( System.Environment.GetEnvironmentVariable( "PLAYERPREFS" ) ) );
	}

	[Fact]
	public void TooFewGemsShakesTheButton()
	{
		OpenStore( 499 );
		Transform button = Child( "YumYumButton" ).transform;
		Run( "tap OnClickBuyYumYum YumYumButton", "wait 0.1" );

		Assert.Contains( "[sound] geh", Output );
		// 0.1 s after the failed buy, the button is shifted on x. One second later it is back at
		// 0, to within three decimal places, and no gems were spent.
		Assert.NotEqual( 0f, button.localPosition.x );
		Assert.Equal( "StorePopup", Scene.TopPopup.name );
		Run( "wait 1" );
		Assert.Equal( 0f, button.localPosition.x, 3 );
		Assert.Equal( 499, Wallet.GetItemCount( "gem" ) );
	}

	[Fact]
	public void UnpaidPurchasesGrantNothing()
	{
		OpenStore( 0 );
		// No product id is listed as paid here. The buys are sent to billing but grant nothing and
		// leave the scene unlocked, and the restore still saves its Restored flag as 1.
		Run( "tap OnClickBuyGem900", "tap OnClickBuyGem4950", "tap OnClickBuyGem10800", "tap OnClickBuyRemoveAds", "tap OnClickRestore" );

		Assert.Contains( "[billing] buy googlestore.gemx10800", Output );
		Assert.Contains( "[billing] buy googlestore.adfree", Output );
		Assert.Equal( 0, Wallet.GetItemCount( "gem" ) );
		Assert.Null( Wallet.Get( "adfree" ) );
		Assert.False( Scene.IsLocked );
		Assert.Equal( 1, PlayerPrefs.GetInt( "PriveLioPlatform.UncleBill.Restored" ) );
	}

	[Fact]
	public void PaidPurchasesAndRestoreGrantOnce()
	{
		// Only these three ids count as paid. Buying the 4950 pack on top of 50 gems gives 5000.
		PriveLio.Store.UncleBill.purchases.AddRange( new[] { "googlestore.gemx4950", "googlestore.adfree", "googlestore.gemx900" } );
		OpenStore( 50 );
		Run( "tap OnClickBuyGem4950", "wait 0.1" );
		Assert.Equal( 5000, Wallet.GetItemCount( "gem" ) );
		Assert.Equal( "5,000", GemLabel );
		Assert.Contains( "[ads] resume ads off on Director", Output );

		Run( "tap OnClickBuyRemoveAds" );
		Assert.Equal( 1, Wallet.GetItemCount( "adfree" ) );
		Assert.True( Child( "AdsRemoved" ).activeSelf );
		Assert.False( Child( "RemoveAds" ).activeSelf );
		Assert.False( Scene.IsLocked );

		Wallet.Use( "adfree", 1 );
		// After the ad removal is used up, two restores together give back exactly one adfree.
		// They add no gems, even though both gem packs are listed as paid.
		Run( "tap OnClickRestore", "tap OnClickRestore" );
		Assert.Equal( 1, Wallet.GetItemCount( "adfree" ) );
		Assert.Equal( 5000, Wallet.GetItemCount( "gem" ) );
	}

	[Fact]
	public void InfoButtonsOpenTheirItemsPage()
	{
		OpenStore( 0 );
		Run( "tap OnClickShowUndoInfo" );
		Assert.Equal( "StoreItemInfoPopup", Scene.TopPopup.name );
		Assert.True( Child( "UndoPage" ).activeSelf );
		Assert.False( Child( "YumYumPage" ).activeSelf );
		// "back" closes the info popup, and the second tap opens it again on the other item's
		// page.
		Run( "back", "tap OnClickShowYumYumInfo" );
		Assert.True( Child( "YumYumPage" ).activeSelf );
		Assert.False( Child( "UndoPage" ).activeSelf );
		Run( "tap OnClickClose" );
		Assert.Equal( "StorePopup", Scene.TopPopup.name );
	}
}
