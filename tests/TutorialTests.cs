/*
 * Tests the tutorial popup, which the constructor opens before each test with a callback that
 * records its result. Move taps board cells through the host one at a time, and "wait" advances
 * time, so each mission is completed and the next page follows a short delay later. Other tests
 * check the theme choice, the two ways to leave, and the board's full-line rule, which is reported
 * through BlockJam's static OnGetRemoveableLines event.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests : GameTest
{
	private readonly List<object> results = new List<object>();

	public TutorialTests()
	{
		Scene.ShowPopup( "TutorialAPopup", null, result => results.Add( result ) );
	}

	private bool Shows( string parent, string child ) { return Child( parent ).transform.Find( child ).gameObject.activeSelf; }

	private void Move( params int[] cells )
	{
		foreach( int cell in cells ) Run( "tap OnClickCell " + cell );
	}

	[Fact]
	public void MissionChainOnThePracticeBoard()
	{
		Run( "tap OnClickNextPage" );
		Assert.True( Child( "Page1" ).activeSelf );
		Assert.True( Child( "Mission0" ).activeSelf );
		Assert.True( Shows( "Mission0", "SlideObjects/Slide0" ) );
		Assert.False( Shows( "Mission0", "SlideObjects/Slide1" ) );

		// Tapping cell 10 moves Mission0 to its second slide. Taps on 10 to 13 are not enough, and
		// cell 14 ends Mission0, switching straight to Mission1.
		Move( 10 );
		Assert.True( Shows( "Mission0", "SlideObjects/Slide1" ) );
		Assert.False( Shows( "Mission0", "SlideObjects/Slide0" ) );
		Move( 10, 11, 12, 13 );
		Assert.True( Child( "Mission0" ).activeSelf );
		Move( 14 );
		Assert.True( Child( "Mission1" ).activeSelf );
		Assert.False( Child( "Mission0" ).activeSelf );

		// Mission1 is still showing at 0.1 s, and Mission2 has replaced it by 0.25 s.
		Run( "wait 0.1" );
		Assert.True( Child( "Mission1" ).activeSelf );
		Run( "wait 0.15" );
		Assert.True( Child( "Mission2" ).activeSelf );

		// Cell 2 is tapped twice, then 7, 12 and 17. The mission ends only at 22, and 0.25 s later
		// Page2 replaces Page1.
		Move( 2, 2, 7, 12, 17 );
		Assert.True( Child( "Mission2" ).activeSelf );
		Move( 22 );
		Assert.True( Child( "Mission3" ).activeSelf );
		Run( "wait 0.25" );
		Assert.True( Child( "Page2" ).activeSelf );
		Assert.False( Child( "Page1" ).activeSelf );
	}

	[Fact]
	public void ThemeChoiceAndTheTwoWaysOut()
	{
		// Two NextPage taps reach the theme page. Choosing Night sets the theme name and shows
		// Page3 with confetti, and Play then returns "MAIN" and sets FINISH_TUTORIAL to 1.
		Run( "tap OnClickNextPage", "tap OnClickNextPage", "tap OnClickTheme Night" );
		Assert.Equal( "Night", BMThemeHelper.ThemeName );
		Assert.True( Child( "Page3" ).activeSelf );
		Assert.Contains( "[sound] confetti", Output );
		Run( "tap OnClickPlay" );
		Assert.Equal( 1, PlayerPrefs.GetInt( "FINISH_TUTORIAL" ) );

		// With PlayerPrefs wiped, the tutorial reopens at Page0. Closing it returns "CANCEL" but
		// still sets FINISH_TUTORIAL to 1.
		PlayerPrefs.DeleteAll();
		Scene.ShowPopup( "TutorialAPopup", null, result => results.Add( result ) );
		Assert.True( Child( "Page0" ).activeSelf );
		Run( "tap OnClickClose" );
		Assert.Equal( new object[] { "MAIN", "CANCEL" }, results );
		Assert.Equal( 1, PlayerPrefs.GetInt( "FINISH_TUTORIAL" ) );
	}

	[Fact]
	public void BoardRemovesOnlyFullLinesAndClearsThem()
	{
		List<List<int>[]> removed = new List<List<int>[]>();
		Callback<List<int>[]> listen = lines => removed.Add( lines );
		// The event is static, so the handler is removed in finally; otherwise later tests would
		// keep adding to this list.
		BlockJam.OnGetRemoveableLines += listen;
		try
		{
			GameObject board = Child( "Board" );
			board.GetComponent<BlockJam>().NewGameForTutorial( 3, 3, new[] {
				new[] { 2 }, new[] { 1 }, new[] { 2 },
				new[] { 1 }, new[] { 1 }, new[] { 2 },
				new[] { 2 }, new[] { 2 }, new[] { 1 } }, 0 );
			board.SendMessage( "OnClickCell", 4 );
			Assert.Empty( removed );

			board.SendMessage( "OnClickCell", 1 );
			// Each report holds removable rows first and columns second. On the 3 × 3 board,
			// tapping cell 1 completes row 0 and column 1.
			Assert.Equal( new[] { 0 }, removed[0][0] );
			Assert.Equal( new[] { 1 }, removed[0][1] );

			// Column 2 would be full had row 0 not been cleared.
			board.SendMessage( "OnClickCell", 8 );
			Assert.Single( removed );
			board.SendMessage( "OnClickCell", 7 );
			// Tapping cell 7 completes row 2 alone, so the second report has no columns.
			Assert.Equal( new[] { 2 }, removed[1][0] );
			Assert.Empty( removed[1][1] );
		}
		finally
		{
			BlockJam.OnGetRemoveableLines -= listen;
		}
	}
}
