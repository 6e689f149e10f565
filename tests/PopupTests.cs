/*
 * Tests the game's popups by driving the same host a player would. LoadingSceneTests starts the
 * host at a fixed screen size and checks how far the loading picture is scaled. PopupTests opens
 * each popup through Scene.ShowPopup with a callback that records the popup's result, then sends
 * one host command such as a tap or "back". It checks the recorded results in order, the printed
 * log, and which children of the top popup are active.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LoadingSceneTests
{
	/// <summary>
	/// Each call swaps the console for a new writer, discarding earlier output, then starts the
	/// host on a 10 by 6 screen. The class does not derive from GameTest, so PlayerPrefs are not
	/// reset here and the console is not put back.
	/// </summary>
	private static EmptyScene StartWith( string picture )
	{
		System.Console.SetOut( new System.IO.StringWriter() );
		return Host.Start( new[] { "--screen", "10x6", "--picture", picture } );
	}

	[Fact]
	public void PictureCoversTheScreen()
	{
		// The picture must fill the screen on both axes, so the larger of the two fits is used. A
		// 400x100 picture is wider than the 10:6 screen, so the height fills (6) and the width
		// becomes 6 × 4 = 24. A 100x100 picture is narrower, so the width fills (10) and the
		// height becomes 10.
		Vector3 wide = StartWith( "400x100" ).transform.localScale;
		Assert.Equal( ( 24f, 6f ), ( wide.x, wide.y ) );

		Vector3 narrow = StartWith( "100x100" ).transform.localScale;
		Assert.Equal( ( 10f, 10f ), ( narrow.x, narrow.y ) );
	}
}

public class PopupTests : GameTest
{
	/// <summary>
	/// Results are stored in the order the popups closed; a popup closed without a value adds null.
	/// </summary>
	private readonly List<object> results = new List<object>();

	/// <summary>
	/// The callback is registered before the command runs, so a command that closes the popup at
	/// once is still recorded.
	/// </summary>
	private void Open( string popup, object param, string command )
	{
		Scene.ShowPopup( popup, param, result => results.Add( result ) );
		Run( command );
	}

	[Fact]
	public void StartingLogsLoadsPlayAndShowsTheIndicator()
	{
		Assert.Contains( "[analytics] LoadCompleteTime", Output );
		Assert.Contains( "[level] Play", Output );
		Assert.Contains( "[device] activity indicator on", Output );
		Assert.Equal( "Play", Application.loadedLevelName );
	}

	[Fact]
	public void AboutButtonsCloseWithTheirTags()
	{
		// A new AboutPopup opens for each command. The three tagged buttons return their tags,
		// while the close button and "back" each return null, which gives the expected five-item
		// list.
		foreach( string tap in new[] { "tap OnClickTutorials", "tap OnClickRate", "tap OnClickSendFeedBack", "tap OnClickClose", "back" } )
		{
			Open( "AboutPopup", null, tap );
		}
		Assert.Equal( new object[] { "TUTORIAL", "HAVING_FUN", "SEND_FEED_BACK", null, null }, results );
		Assert.Null( Scene.TopPopup );
		Assert.DoesNotContain( "Error", Output );
	}

	[Fact]
	public void UpdateNoticeClosesByButtonAndBack()
	{
		Open( "UpdateNoticePopup", null, "tap OnClickClose" );
		Open( "UpdateNoticePopup", null, "back" );
		Assert.Equal( new object[] { null, null }, results );
		// Only the close button plays the button sound; closing with "back" plays none, so the
		// count is 1.
		Assert.Equal( 1, Count( "[sound] button" ) );
	}

	[Fact]
	public void UnlockModeShowsOnlyThatModesPicture()
	{
		foreach( BJConst.GAME_MODE mode in new[] { BJConst.GAME_MODE.CLASSIC, BJConst.GAME_MODE.BOMB, BJConst.GAME_MODE.PLUS } )
		{
			Scene.ShowPopup( "UnlockModePopup", mode, result => results.Add( result ) );
			// Child searches only under the top popup, so it finds the popup just opened. Exactly
			// one of the three mode pictures may be active, and it must be the one named by the
			// mode.
			Assert.Equal( new[] { mode.ToString() }, new[] { "CLASSIC", "BOMB", "PLUS" }.Where( name => Child( name ).activeSelf ) );
			// The close button returns "CANCEL" and "back" returns null, which is why the PLUS
			// round ends the list with null.
			Run( mode == BJConst.GAME_MODE.PLUS ? "back" : "tap OnClickClose" );
		}
		Assert.Equal( new object[] { "CANCEL", "CANCEL", null }, results );
	}

	[Fact]
	public void WarningShowsItsMessageAndAnswers()
	{
		Open( "WarningPopup", BJConst.WARNING_TYPE.QUIT_GAME, "show" );
		Assert.Equal( "Do you really want to quit a game?", Child( "description" ).GetComponent<TextMesh>().text );
		Run( "tap OnClickOk" );
		Open( "WarningPopup", BJConst.WARNING_TYPE.END_GAME, "show" );
		Assert.StartsWith( "Your current game will be over.", Child( "description" ).GetComponent<TextMesh>().text );
		Run( "tap OnClickClose" );
		Open( "WarningPopup", BJConst.WARNING_TYPE.END_GAME, "back" );
		// OK answers true; the close button and "back" both answer false.
		Assert.Equal( new object[] { true, false, false }, results );
	}

	[Fact]
	public void ConfirmUndoAnswersOnce()
	{
		Open( "ConfirmPopup", new object[] { "UNDO" }, "show" );
		Assert.Contains( "title \"Undo Item\"", Output );
		Assert.Contains( "description \"Do you want to undo it?\"", Output );
		Assert.True( Child( "OneButton" ).activeSelf );
		Assert.False( Child( "TwoButtons" ).activeSelf );

		// The messages go straight to the popup object rather than through the host. After the
		// first OK has closed the popup, the second OK and the escape must add no result and play
		// no second button sound.
		GameObject confirm = Scene.TopPopup;
		confirm.SendMessage( "OnClickOk" );
		confirm.SendMessage( "OnClickOk" );
		confirm.SendMessage( "OnEscape" );

		Assert.Equal( new object[] { true }, results );
		Assert.Equal( 1, Count( "[sound] button" ) );
	}
}
