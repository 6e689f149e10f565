/*
 * Drives a paged tutorial popup that contains a BlockJam board. Pages advance through
 * OnClickNextPage, and reaching PREPARE_BOARD_PAGE_INDEX starts the mission sequence. Each mission
 * either starts a scripted board from tutorialPlans or advances itself after a short lock. Board
 * progress arrives through the static BlockJam.OnGetRemoveableLines event, which is added in
 * OnEnterPopup and removed in OnLeavePopup. currentPageNum, currentMissionNum and boardPlanCount
 * are shared by these methods and reset on every entry.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PriveLio.Diagnostics;

public class TutorialAPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
	//----------------------------------------------------------------------------------------------------
	// Inspector Memeber
	//----------------------------------------------------------------------------------------------------
	[SerializeField] private Camera cam;
	[SerializeField] private GameObject curtain;


	//----------------------------------------------------------------------------------------------------
	// Member
	//----------------------------------------------------------------------------------------------------
	private const int PREPARE_BOARD_PAGE_INDEX = 1;

	public BlockJam blockJam;

	/// <summary>
	/// Only one entry of pages and one of missions is active at a time. Each may have a
	/// SlideObjects child whose SlideObejctsInOrder plays when that entry opens.
	/// </summary>
	public GameObject[] pages;
	public GameObject[] missions;

	private int currentPageNum;
	private int currentMissionNum;
	/// <summary>
	/// Index into tutorialPlans for the next NewTutorial call, raised after each board start. With
	/// two plans, one session can start two boards.
	/// </summary>
	private int boardPlanCount;

	/// <summary>
	/// Slide object of the page or mission opened last. OnUpdateScore drives it, and SwitchPageTo
	/// clears it on the last page so later score updates do nothing.
	/// </summary>
	private SlideObejctsInOrder currentSlideObject;


	//----------------------------------------------------------------------------------------------------
	// Tutorial Plans
	//----------------------------------------------------------------------------------------------------
	private List<int[][]> tutorialPlans = new List<int[][]>();
	
	/// <summary>
	/// missionTargetLines[0] is the value mission 0 looks for in list 0, and missionTargetLines[1]
	/// is the value mission 2 looks for in list 1.
	/// </summary>
	private int[] missionTargetLines = new int[]{ 2, 2 };
	/// <summary>
	/// Indexed by mission number. Missions 1 and 3 advance by themselves through coSwitchMission,
	/// while missions 0 and 2 start a board and wait for DidAchieveMission.
	/// </summary>
	private bool[] needAutoSwitchingMission = new bool[]{ false, true, false, true };

	/// <summary>
	/// Each plan has 25 rows of three values, passed unchanged to BlockJam.NewGameForTutorial
	/// together with the sizes 5 and 5. The first board started uses missionPlan1 and the second
	/// uses missionPlan2.
	/// </summary>
	private int[][] missionPlan1 = new int[][]
	{
		new int[]{ 2,0,0 }, new int[]{ 2,0,0 }, new int[]{ 2,0,0 }, new int[]{ 2,0,0 }, new int[]{ 2,0,0 }, 
		new int[]{ 2,0,0 }, new int[]{ 2,0,0 }, new int[]{ 2,0,0 }, new int[]{ 2,0,0 }, new int[]{ 2,0,0 }, 

		new int[]{ 1,0,0 }, new int[]{ 1,0,0 }, new int[]{ 1,0,0 }, new int[]{ 1,0,0 }, new int[]{ 1,0,0 }, 

		new int[]{ 2,0,0 }, new int[]{ 2,0,0 }, new int[]{ 2,0,0 }, new int[]{ 2,0,0 }, new int[]{ 2,0,0 }, 
		new int[]{ 2,0,0 }, new int[]{ 2,0,0 }, new int[]{ 2,0,0 }, new int[]{ 2,0,0 }, new int[]{ 2,0,0 }
	};
	private int[][] missionPlan2 = new int[][]
	{
		new int[]{ 2,0,0 }, 
		new int[]{ 2,0,0 }, 
		new int[]{ 1,0,0 }, 
		new int[]{ 2,0,0 }, 
		new int[]{ 2,0,0 }, 
		
		new int[]{ 2,0,0 }, 
		new int[]{ 2,0,0 }, 
		new int[]{ 1,0,0 }, 
		new int[]{ 2,0,0 }, 
		new int[]{ 2,0,0 }, 
		
		new int[]{ 2,0,0 }, 
		new int[]{ 2,0,0 }, 
		new int[]{ 1,0,0 }, 
		new int[]{ 2,0,0 }, 
		new int[]{ 2,0,0 }, 
		
		new int[]{ 2,0,0 }, 
		new int[]{ 2,0,0 }, 
		new int[]{ 1,0,0 }, 
		new int[]{ 2,0,0 }, 
		new int[]{ 2,0,0 }, 
		
		new int[]{ 2,0,0 }, 
		new int[]{ 2,0,0 }, 
		new int[]{ 1,0,0 }, 
		new int[]{ 2,0,0 }, 
		new int[]{ 2,0,0 }
	};


	//----------------------------------------------------------------------------------------------------
	// Lyfecycle Methods
	//----------------------------------------------------------------------------------------------------
	private void Awake()
	{
		CheckInspectorMember();
		// Plans must be added before OnEnterPopup, since NewTutorial reads tutorialPlans by index.
		InitTutorialPlans();
	}


	//---------------------------------------------------------------------------------------------------
	// Implement IPopupWnd
	//---------------------------------------------------------------------------------------------------
	public void DoDataExchange()
	{
	}

	public void OnEnterPopup( object param ) 
	{
		// OnLeavePopup must run between entries, or this handler is attached twice.
		BlockJam.OnGetRemoveableLines += OnGetRemoveableLines;

		currentPageNum = 0;
		currentMissionNum = 0;
		boardPlanCount = 0;

	    SwitchPageTo( currentPageNum );
	}

	public void OnLeavePopup()
	{
		// Removing OnUpdateScore has no effect if OnUpdateScore already removed itself or it was
		// never added.
		BlockJam.OnGetRemoveableLines -= OnGetRemoveableLines;
		BlockJam.OnUpdateScore -= OnUpdateScore;
	}


	//----------------------------------------------------------------------------------------------------
	// Event Handling Methods
	//----------------------------------------------------------------------------------------------------
	private void OnGetRemoveableLines( List<int>[] _list )
	{
		Debugger.Assert( _list != null, "OnGetRemoveableLines : parameter _list is null" );

		// Only missions 0 and 2 can be achieved here; for any other mission DidAchieveMission
		// returns false.
		bool achieveMission = DidAchieveMission( _list );

		if( achieveMission == true )
		{
			currentMissionNum++;
			SwitchMissionTo();
		}
	    
		// Checked after every event, so completing the last mission opens the next page.
		if( currentMissionNum == missions.Length )
		{
			OnClickNextPage();
		}
	}


	//----------------------------------------------------------------------------------------------------
	// Common Methods
	//----------------------------------------------------------------------------------------------------
	private void OnClickNextPage()
	{
		BMSoundHelper.Play( "button" );
		currentPageNum++;
		SwitchPageTo( currentPageNum );
	}
	private void OnClickClose()
	{
		BMSoundHelper.Play( "button" );
		Scene.ClosePopup( "TutorialAPopup", "CANCEL" );
		PlayerPrefs.SetInt( "FINISH_TUTORIAL", 1 );
	}
	/// <summary>
	/// The chosen theme is the clicked object's name, stored before moving to the next page.
	/// </summary>
	private void OnClickTheme( tk2dUIItem item )
	{
		BMSoundHelper.Play( "button" );

		BMThemeHelper.ThemeName = item.gameObject.name;
		OnClickNextPage();
	}
	/// <summary>
	/// Closes with MAIN, where OnClickClose uses CANCEL. Both mark the tutorial finished in
	/// PlayerPrefs.
	/// </summary>
	private void OnClickPlay()
	{
		BMSoundHelper.Play( "button" );
		Scene.ClosePopup( "TutorialAPopup", "MAIN" );

		PlayerPrefs.SetInt( "FINISH_TUTORIAL", 1 );
	}
	/// <summary>
	/// Mission 0 runs mode 0 and mission 2 runs mode 1, and any other number keeps mode 0. The plan
	/// comes from boardPlanCount, not from the mission number.
	/// </summary>
	private void NewTutorial( int missionNum )
	{
		int modeNum = 0;

		switch( missionNum )
		{
		case 0:
			modeNum = 0;
			break;
		case 2:
			modeNum = 1;
			break;
		}

		blockJam.NewGameForTutorial( 5, 5, tutorialPlans[boardPlanCount], modeNum );
	    boardPlanCount++;
	}

	/// <summary>
	/// Activates only pages[pageIndex] and plays its slide-in. The last page plays confetti, and an
	/// index past the end closes the popup through OnClickClose.
	/// </summary>
	private void SwitchPageTo( int pageIndex )
	{
		if( pageIndex >= pages.Length ) 
		{
			OnClickClose();
		}
		if( pageIndex == pages.Length-1 )
		{
			BMSoundHelper.Play( "confetti" );
		}
	    
	    for( int i=0; i<pages.Length; ++i )
		{
			bool enabled = ( i == pageIndex ? true : false );
			pages[i].SetActive( enabled );

			if( enabled == true ) 
			{
				Transform container = pages[i].transform.Find( "SlideObjects" );
				if( container != null )
				{
					currentSlideObject = container.GetComponent<SlideObejctsInOrder>();
					if( currentSlideObject != null ) 
					{
						currentSlideObject.In();  
					}
				}
			}
		}
	    
	    // Entering page 1 shows mission currentMissionNum, which OnEnterPopup reset to 0.
	    if( pageIndex == PREPARE_BOARD_PAGE_INDEX ) 
		{
			SwitchMissionTo();
		}
	    if( pageIndex == pages.Length-1 ) 
		{
			currentSlideObject = null;
		}
	}

	/// <summary>
	/// Shows missions[currentMissionNum], hides the others and switches every finger child back on.
	/// It then either schedules coSwitchMission or starts a board, as needAutoSwitchingMission
	/// decides.
	/// </summary>
	private void SwitchMissionTo()
	{
		for( int i=0; i<missions.Length; ++i )
		{
			bool enabled = ( i == currentMissionNum ? true : false );
			missions[i].SetActive( enabled );

			Transform finger = missions[i].transform.Find( "finger" );
			if( finger != null ) 
			{
				finger.gameObject.SetActive( true );
			}

			if ( enabled == true )
			{
				Transform container = missions[i].transform.Find( "SlideObjects" );
				if( container != null ) 
				{
					currentSlideObject = container.GetComponent<SlideObejctsInOrder>();
					if( currentSlideObject != null )
					{
						if( currentMissionNum == 0 ) 
						{	
							// 첫 튜토리얼에서만 페이지 넘김
							currentSlideObject.In( 0 );
							// Hooked only for mission 0, and OnUpdateScore unhooks itself after
							// its first call.
							BlockJam.OnUpdateScore += OnUpdateScore;
						} 
						else 
						{
							currentSlideObject.In();  
						}
					}
				}
			}
		}

		// Worked trace: mission 0 starts board one, and achieving it gives mission 1, which is
		// automatic and moves to mission 2. Mission 2 starts board two in mode 1, achieving it
		// gives mission 3, which is automatic again, and mission 4 opens the next page if missions
		// has four entries.
		if( needAutoSwitchingMission[currentMissionNum] == true )
		{
			StartCoroutine( coSwitchMission() );
		}
		else
		{
			NewTutorial( currentMissionNum );
		}
	}

	/// <summary>
	/// While hooked, the first score update moves the mission 0 slides to step 1, and only if a
	/// slide object is set and mission 0 is still current.
	/// </summary>
	private void OnUpdateScore( int score )
	{
		if( currentSlideObject != null ) 
		{
			if( currentMissionNum == 0 ) 
			{
				// 첫 튜토리얼에서만 페이지 넘김
				currentSlideObject.In( 1 );
				BlockJam.OnUpdateScore -= OnUpdateScore;
			} 
		}
	}

	private IEnumerator coSwitchMission()
	{
		// Waits for any other lock to clear, then holds Scene.Lock for 0.2 seconds before
		// advancing the mission.
		yield return new WaitUntil(() => !Scene.IsLocked);
		Scene.Lock();

		yield return new WaitForSeconds( 0.2f );
		Scene.Unlock();

		currentMissionNum++;

		// Past the last mission the page advances instead, and SwitchMissionTo is not called.
		if( currentMissionNum >= missions.Length )
		{
			currentPageNum++;
			SwitchPageTo( currentPageNum );
			yield break;
		}
		SwitchMissionTo();
	}

	/// <summary>
	/// _list[0] is read for mission 0 and _list[1] for mission 2, so the array needs at least two
	/// entries while mission 2 runs.
	/// </summary>
	private bool DidAchieveMission( List<int>[] _list )
	{
		Debugger.Assert( _list != null, "DidAchieveMission : parameter _list is null" );

		bool achieved = false;
		switch( currentMissionNum )
		{
			case 0 :
				if( _list[ 0 ].Contains( missionTargetLines[0] ) ) 
				{
					achieved = true;
				}
				break;
			case 2 :
				if( _list[ 1 ].Contains( missionTargetLines[1] ) ) 
				{
					achieved = true;
				}
				break;
		}

		return achieved; 
	}
	private void InitTutorialPlans()
	{
		tutorialPlans.Add( missionPlan1 );
		tutorialPlans.Add( missionPlan2 );
	}

	
	//----------------------------------------------------------------------------------------------------
	// Assertion
	//----------------------------------------------------------------------------------------------------
	private void CheckInspectorMember()
	{
		// Runs from Awake and checks only that the arrays exist, not their lengths.
		Debugger.Assert( cam != null, "Inspector member cam is null" );
		Debugger.Assert( curtain != null, "Inspector member curtain is null" );
		Debugger.Assert( blockJam != null, "Inspector member blockjam is null" );

		Debugger.Assert( pages != null, "Inspector member pages is null" );
		Debugger.Assert( missions != null, "Inspector member missions is null" );
	}
}
