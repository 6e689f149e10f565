/*
 * Tests the end-of-game result popup. Open passes score, best score, new-record flag, end-game
 * type and a trailing 0 to the popup, and collects what it returns. "wait" commands advance time,
 * so the test can watch the score count up, the retry button appear and shake, and the shake
 * settle. It also checks the title for each end type, the confetti shown only on a new record, and
 * the buttons that close the popup or open other popups.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ResultTests : GameTest
{
	private readonly List<object> results = new List<object>();

	private void Open( int score, bool isNewRecord, BlockJam.ENDGAME_TYPE endGame )
	{
		Scene.ShowPopup( "ResultAPopup", new object[] { score, 5000, isNewRecord, endGame, 0 }, result => results.Add( result ) );
	}

	private string Text( string name ) { return Child( name ).GetComponent<TextMesh>().text; }

	[Fact]
	public void ScoreCountsUpThenRetryAppearsAndShakes()
	{
		Open( 12345, false, BlockJam.ENDGAME_TYPE.DEFAULT );
		// The best score (5000) comes from the second element of the popup's parameter, formatted
		// with a thousands separator.
		Assert.Equal( "Best  5,000", Text( "bestLabel" ) );
		Assert.Equal( "OUT OF MOVES!", Text( "title" ) );
		Assert.True( Child( "NoNewRecord" ).activeSelf );
		Assert.Equal( "0", Text( "scoreLabel" ) );
		Assert.False( Child( "RetryButton" ).activeSelf );

		Run( "wait 0.7" );
		// Thousands separators are stripped before parsing. At 0.7 s the shown score must lie
		// between 5000 and 7000 of 12345, roughly 40–57 % of the way.
		int halfway = int.Parse( Text( "scoreLabel" ).Replace( ",", "" ) );
		Assert.InRange( halfway, 5000, 7000 );
		Assert.False( Child( "RetryButton" ).activeSelf );

		// By now 1.45 s have passed, and the count has reached the full score while the retry
		// button has appeared.
		Run( "wait 0.75" );
		Assert.Equal( "12,345", Text( "scoreLabel" ) );
		Transform retry = Child( "RetryButton" ).transform;
		Assert.True( retry.gameObject.activeSelf );
		Run( "wait 0.2" );
		Assert.NotEqual( 0f, retry.localRotation.z );
		Run( "wait 1" );
		// Quaternion equality here compares each field exactly, so the shake must end at exactly
		// the identity rotation.
		Assert.Equal( Quaternion.identity, retry.localRotation );
		Assert.DoesNotContain( "[sound] confetti", Output );
	}

	[Fact]
	public void NewRecordInBombGameHidesNoRecordObjects()
	{
		Open( 300, true, BlockJam.ENDGAME_TYPE.BOMB );
		Assert.Equal( "Bomb Explodes!", Text( "title" ) );
		Assert.False( Child( "NoNewRecord" ).activeSelf );
		Assert.Contains( "[sound] confetti", Output );
	}

	[Fact]
	public void ButtonsRetryShareLeaderboardRateAndBack()
	{
		Open( 10, false, BlockJam.ENDGAME_TYPE.DEFAULT );
		Run( "tap OnClickRetry" );
		Assert.Equal( new object[] { "RETRY" }, results );

		Open( 10, false, BlockJam.ENDGAME_TYPE.DEFAULT );
		Run( "tap OnClickShare" );
		// The shared text quotes the best score, 5,000, not this game's score of 10.
		// RenderTextureCamera must be inactive again once sharing is done.
		Assert.Contains( "[share] Block Jam! | Let’s play this awesome game! My best record is 5,000 points. Can you beat it? #BlockJam https://play.google.com/store/apps/details?id=com.privelio.blockjam", Output );
		Assert.False( Child( "RenderTextureCamera" ).activeSelf );

		Run( "tap OnClickRate" );
		Assert.Contains( "[store] open this game's store page", Output );

		Run( "tap OnClickLeaderboard" );
		Assert.Equal( "WeeklyTournamentAPopup", Scene.TopPopup.name );
		// "back" closes only the leaderboard popup opened on top and leaves the result popup
		// underneath.
		Run( "back" );
		Assert.Equal( "ResultAPopup", Scene.TopPopup.name );

		// A second "back" closes the result popup with null and loads MainScene.
		Run( "back" );
		Assert.Equal( new object[] { "RETRY", null }, results );
		Assert.Equal( "MainScene", Application.loadedLevelName );
		Assert.Null( Scene.TopPopup );
	}
}
