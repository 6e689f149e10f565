/*
 * Tests the weekly tournament popup against ranking data served from a local file. Serve writes
 * the JSON to a temporary file and points the TOURNAMENT_URL variable at its file URI, and the
 * popup fetches it once "wait 0" runs. Rows use the device identifier (ME) to mark the player's
 * own entries. The tests cover the per-mode ranking lists and the time-left counter, last week's
 * winners shown once per week, connection and parse failures with retry, sign-in, renaming and
 * sharing. They also check how the week's start and end are worked out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TournamentTests : GameTest
{
	private static readonly string ME = SystemInfo.deviceUniqueIdentifier;
	private readonly List<object> results = new List<object>();

	private static string Row( string id, int rank, int score )
	{
		// For example, Row("a", 1, 900) gives
		// {"playerid":"a","rank":1,"name":"a-name","score":900}; each name is the id followed by
		// "-name".
		return string.Format( "{{\"playerid\":\"{0}\",\"rank\":{1},\"name\":\"{0}-name\",\"score\":{2}}}", id, rank, score );
	}

	private static void Serve( string json )
	{
		string file = Path.GetTempFileName();
		File.WriteAllText( file, json );
		Environment.SetEnvironmentVariable( "TOURNAMENT_URL", new Uri( file ).AbsoluteUri );
	}

	private static void Serve( string lastWeek, params string[] thisWeek )
	{
		// The server time is fixed, and so is this week's bomb list of b1 and b2. No list is sent
		// for plus mode.
		Serve( "{\"time\":\"20261216103000\",\"blockjam_weekly_classic_this\":[" + string.Join( ",", thisWeek )
			+ "],\"blockjam_weekly_bomb_this\":[" + Row( "b1", 1, 70 ) + "," + Row( "b2", 2, 60 )
			+ "],\"blockjam_weekly_classic_last\":[" + lastWeek + "]}" );
	}

	private void Open()
	{
		Scene.ShowPopup( "WeeklyTournamentAPopup", null, result => results.Add( result ) );
	}

	private string Text( GameObject go, string path ) { return go.transform.Find( path ).GetComponent<tk2dTextMesh>().text; }

	private string TimeLeft()
	{
		return string.Join( " ", new[] { "days", "hours", "minutes", "seconds" }.Select( name => Child( name ).GetComponent<TextMesh>().text ) );
	}

	[Fact]
	public void OpeningShowsEachModesRankingAndTimeLeft()
	{
		// ME appears twice at rank 2, but only three cards are built, so the repeated row adds no
		// card. The cards step down by 1.7 from -1, and the content length is 3 × 1.7 = 5.1. For
		// bomb's two rows it is 2 × 1.7 = 3.4. Only the player's own card has a yellow name.
		Serve( "", Row( "a", 1, 900 ), Row( ME, 2, 800 ), Row( "c", 3, 700 ), Row( ME, 2, 800 ) );
		Open();
		string id = PlayerPrefs.GetString( "PLAYER_ID" );
		// The first opening creates a PLAYER_ID of "ID" and eight digits. Reopening later must
		// keep the same value.
		Assert.Matches( "^ID[0-9]{8}$", id );
		// "Connecting" stays up until a "wait 0" lets the fetch finish.
		Assert.True( Child( "Connecting" ).activeSelf );

		Run( "wait 0" );
		Assert.True( Child( "RankingBoard" ).activeSelf );
		Assert.False( Child( "Connecting" ).activeSelf );
		GameObject classic = Child( "ClassicRanking" );
		UserRankingCard[] cards = classic.transform.Find( "Container" ).Cast<Transform>().Select( t => t.GetComponent<UserRankingCard>() ).ToArray();
		Assert.Equal( new[] { "1", "2", "3" }, cards.Select( card => card.rankLabel.text ) );
		Assert.Equal( new[] { -1f, -2.7f, -4.4f }, cards.Select( card => card.transform.localPosition.y ) );
		Assert.Equal( new[] { Color.white, Color.yellow, Color.white }, cards.Select( card => card.nameLabel.color ) );
		Assert.Equal( 5.1f, classic.GetComponent<tk2dUIScrollableArea>().ContentLength, 3 );
		Assert.Equal( "800", Text( classic, "MyCard/score" ) );
		Assert.False( classic.transform.Find( "NoMyScore" ).gameObject.activeSelf );

		GameObject bomb = Child( "BombRanking" );
		Assert.False( bomb.activeSelf );
		Assert.Equal( 3.4f, bomb.GetComponent<tk2dUIScrollableArea>().ContentLength, 3 );
		// The bomb list has no row for ME, so its NoMyScore card shows the player's id.
		Assert.Equal( id, Text( bomb, "NoMyScore/userNameLabel" ) );
		// The JSON has no plus list, so the plus ranking shows NoRanking.
		Assert.True( Child( "PlusRanking" ).transform.Find( "NoRanking" ).gameObject.activeSelf );

		Run( "tap OnClickRankinBoardBombTab" );
		Assert.True( bomb.activeSelf );
		Assert.False( classic.activeSelf );
		Assert.True( Child( "BombTab" ).GetComponent<tk2dUIToggleButton>().IsOn );

		// The served time is 4 days, 13 hours and 30 minutes before the week's end. One second
		// later the counter must read 4 13 29 59.
		Assert.Equal( "4 13 30 0", TimeLeft() );
		Run( "wait 1" );
		Assert.Equal( "4 13 29 59", TimeLeft() );

		Run( "back" );
		Open();
		Assert.Equal( id, PlayerPrefs.GetString( "PLAYER_ID" ) );
		Assert.Equal( new object[] { null }, results );
	}

	[Fact]
	public void LastWeeksWinnersShowOnceAWeek()
	{
		// Last week's list gives the podium names w1 to w3. ME's rank is 1234, shown formatted as
		// "#1,234".
		Serve( string.Join( ",", Row( "w1", 1, 90 ), Row( "w2", 2, 80 ), Row( "w3", 3, 70 ), Row( ME, 1234, 5 ), Row( ME, 1234, 5 ) ), Row( "a", 1, 9 ) );
		Open();
		Run( "wait 0" );
		Assert.True( Child( "Winner" ).activeSelf );
		Assert.Contains( "[sound] confetti", Output );
		GameObject podium = Child( "ClassicPodium" );
		Assert.Equal( new[] { "w1-name", "w2-name", "w3-name" }, new[] { "First", "Second", "Third" }.Select( place => Text( podium, place + "/name" ) ) );
		Assert.Equal( "#1,234", Text( podium, "MyRanking/rankingLabel" ) );
		// The stored value is the start of the server's week, written as two-digit year, month and
		// day. With it saved, reopening the popup skips the winners and goes straight to
		// RankingBoard.
		Assert.Equal( "261214", PlayerPrefs.GetString( "DID_SEE_LASTWEEK_WINNERS" ) );

		Run( "tap OnClickWinnerBombTab" );
		Assert.True( Child( "BombPodium" ).activeSelf );
		Assert.False( podium.activeSelf );
		Run( "tap OnClickViewWinnerOK" );
		Assert.True( Child( "RankingBoard" ).activeSelf );

		Run( "tap OnClickClose" );
		Open();
		Run( "wait 0" );
		Assert.True( Child( "RankingBoard" ).activeSelf );
	}

	[Fact]
	public void FailuresShowTheServerMessageAndTryAgain()
	{
		Environment.SetEnvironmentVariable( "TOURNAMENT_URL", "file:///nonexistent/tournament.json" );
		Open();
		Run( "wait 0" );
		Assert.True( Child( "FailToConnect" ).activeSelf );
		// A URL that cannot be read leads to FailToConnect with the server error text.
		Assert.Equal( "OUCH!\nSome error occurred during server connection.", Text( Child( "FailToConnect" ), "Desc" ) );

		Serve( "<html>not json</html>" );
		Run( "tap OnClickTryAgain", "wait 0" );
		Assert.True( Child( "FailToConnect" ).activeSelf );
		// Even though the log reports SUCCESS, a body that is not JSON still leaves FailToConnect
		// showing.
		Assert.Contains( "WeeklyTournament_Test_Sec SUCCESS", Output );

		Serve( "", Row( "a", 1, 9 ) );
		Run( "tap OnClickTryAgain", "wait 0" );
		Assert.True( Child( "RankingBoard" ).activeSelf );
	}

	[Fact]
	public void SignInRenameAndShare()
	{
		Serve( "", Row( "a", 1, 9 ) );
		Open();
		// Sign-in fails in this run: it logs a warning and must leave the scene unlocked.
		Run( "wait 0", "tap OnClickGameCenter" );
		Assert.False( Scene.IsLocked );
		Assert.Contains( "Warning: SocialInit Fail", Output );

		Run( "tap OnClickEditPlayerName" );
		Assert.Equal( "EditPlayerNamePopup", Scene.TopPopup.name );
		Assert.Equal( PlayerPrefs.GetString( "PLAYER_ID" ), Child( "nameInput" ).GetComponent<tk2dUITextInput>().Text );
		// The typed name replaces the input text. Saving it stores PLAYER_ID and returns to the
		// tournament popup, where the NoMyScore card shows the new name because ME has no row.
		Run( "type Zed Ko", "tap OnClickSave", "wait 0" );
		Assert.Equal( "Zed Ko", PlayerPrefs.GetString( "PLAYER_ID" ) );
		Assert.Equal( "WeeklyTournamentAPopup", Scene.TopPopup.name );
		Assert.Equal( "Zed Ko", Text( Child( "ClassicRanking" ), "NoMyScore/userNameLabel" ) );

		Run( "tap OnClickShare" );
		Assert.Contains( "[share] Block Jam! | Join the weekly tournament! #BlockJam https://play.google.com/store/apps/details?id=com.privelio.blockjam", Output );
		Run( "tap OnClickClose" );
		Assert.Null( Scene.TopPopup );
	}

	[Fact]
	public void WeekRunsFromMondayToMonday()
	{
		// A Sunday's last second and the following Monday's first second both map to that Monday
		// at midnight. The week ends exactly seven days later.
		Assert.Equal( new DateTime( 2026, 12, 14 ), BJTournament.GetBaseDateOfWeek( new DateTime( 2026, 12, 20, 23, 59, 59 ) ) );
		Assert.Equal( new DateTime( 2026, 12, 14 ), BJTournament.GetBaseDateOfWeek( new DateTime( 2026, 12, 14, 0, 0, 1 ) ) );
		Assert.Equal( new DateTime( 2026, 12, 21 ), BJTournament.GetEndDateOfWeek( new DateTime( 2026, 12, 14 ) ) );
	}
}
