/*
 * Runs the weekly tournament popup. One web request returns this week's and last week's rankings
 * for the classic, bomb and plus modes, and the code fills pooled ranking cards and podiums for
 * each mode from it. A countdown to the end of the week runs on the server's clock rather than the
 * device's. Entering the popup or retrying shows the connecting view, drops the old cards and
 * starts the fetch coroutine, which ends on the fail, winner or ranking view. Every per-mode array
 * is indexed by the game mode's integer value, so its order must match the classic, bomb, plus
 * order used for modeWinners.
 */
using UnityEngine;

using PriveLio;
using PriveLio.Context;
using PriveLio.Diagnostics;
using PriveLio.Rest;

using BMCommon;

using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;

public class WeeklyTournamentAPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase
{
	[SerializeField]
	private Camera	cam;

	[SerializeField]
	private GameObject	curtain;
	

	/// <summary>
	/// Each value's integer is its index into views, so the views array must be ordered connecting,
	/// fail, ranking board, winner.
	/// </summary>
	private enum VIEW {
		CONNECTING,
		FAIL_TO_CONNECT,
		RANKING_BOARD,
		WINNIER
	}

	public RenderTextureCamera renderTextureCamera;
	/// <summary>
	/// Days, hours, minutes and seconds, in that order; the first label's great-grandparent object
	/// is the countdown panel, which is shown only on the ranking board view.
	/// </summary>
	public TextMesh[] timeLeftLabels;
	public tk2dUIScrollableArea[] rankingScrollArea;
	public UserRankingCard[] myScoreCards;
	public GameObject[] podiums;
	public TMFace[] face;
	public GameObject[] emptyRankingNotice;
	public GameObject[] emptyMyScoreUI;
	public GameObject[] views;
	/// <summary>
	/// Podium slots for each mode; last week's entries fill them in list order until either the
	/// entries or the slots run out.
	/// </summary>
	public WinnerOnPodium[] classicWinners, bombWinners, plusWinners;
	public tk2dUIToggleButton[] winnerTabs, rankingTabs;
	/// <summary>
	/// Each one per mode holds a child named rankingLabel that shows the player's own rank from
	/// last week.
	/// </summary>
	public Transform[] winnerMyRanking;
	
	
	public GameObject[] modeTabs;

	/// <summary>
	/// The player's own rows inside the visible lists, recoloured yellow whenever a ranking tab is
	/// chosen; cleared together with the pooled cards before each fetch.
	/// </summary>
	private List<UserRankingCard> myrankingCardsInTop25 = new List<UserRankingCard>();
	/// <summary>
	/// Indexed by game mode and filled in Start in classic, bomb, plus order.
	/// </summary>
	private List<WinnerOnPodium[]> modeWinners = new List<WinnerOnPodium[]>();
	/// <summary>
	/// Set per mode by the last-week pass when the player appears in that mode's list; a fresh
	/// array is made on each successful fetch, so stale flags do not carry over.
	/// </summary>
	private bool[] haveAttendedTournaments = new bool[3];

	/// <summary>
	/// Vertical spacing between ranking cards in local units; it is also used to size the scroll
	/// content.
	/// </summary>
	private const float CARD_GAP = 1.7f;

	// Time Left
	private DateTime serverDate;

	// Connection
	private const int RETRY_COUNT = 500;
	private const float MAX_CONNECTION_WAITING_SEC = 15.0f;
	private const string MSG_FAIL_SERVER = "OUCH!\nSome error occurred during server connection.";
	private const string MSG_FAIL_INTERNET = "Please check your network connection\nand try again.";
	

	/// <summary>
	/// Holds the six-digit yyMMdd week string of the last week whose winners were already shown.
	/// </summary>
	private const string DID_SEE_LASTWEEK_WINNERS_KEY = "DID_SEE_LASTWEEK_WINNERS";

	
	
	private void Awake()
	{
		CheckInspectorMember();
	}

	void Start()
	{
		// The list order sets the index, so it must match the game mode enum values used in
		// UpdateLastWeekWinner.
		modeWinners.Add( classicWinners );
		modeWinners.Add( bombWinners );
		modeWinners.Add( plusWinners );

		modeTabs[0].SetActive( false );
		modeTabs[1].SetActive( false );
	}

	public void DoDataExchange()
	{
		
	}

	public void OnEnterPopup (object param)
	{
		// A generated player id must exist before the board can show it for a player with no
		// score.
		SetPlayerId();

		UpdateRankingBoardUI();
	}

	public void OnLeavePopup ()
	{
		// Stopping by name only works because coUpdateWeeklyTournamentData starts this coroutine
		// with the same string name.
		StopCoroutine("coUpdateTimeLeftFromServerTime");
	}

	private void OnClickClose()
	{
		BMSoundHelper.Play("button");

		Scene.ClosePopup("WeeklyTournamentAPopup");
	}

	private void OnClickGameCenter()
	{
		BMSoundHelper.Play("button");

		if(PriveLio.Context.SocialPlatformBase.Authenticated)
		{
			SocialInfoReporter.SyncLeaderBoard();
			PriveLio.Context.SocialPlatformBase.ShowLeaderboardUI();
		}
		else
		{
			// The screen stays locked while authentication runs and is unlocked in the callback
			// whether it succeeds or fails.
			Scene.Lock("Loading");
			
			PriveLio.Context.SocialPlatformBase.Authenticate(
				success=>
				{
					Scene.Unlock();
					
					if(success)
					{
						SocialInfoReporter.SyncLeaderBoard();

						PriveLio.Context.SocialPlatformBase.ShowLeaderboardUI();
						PriveLio.Context.SocialPlatformBase.Authenticate(null);
						
					}
					else
					{
						Debug.LogWarning("SocialInit Fail");
					}
				}
			);
		}
	}

	private void OnClickEditPlayerName()
	{
		BMSoundHelper.Play("button");

		Scene.ShowPopup("EditPlayerNamePopup", null,
			param=>
			{
				// The board reloads only when the name popup reports Saved; any other result
				// leaves it as it is.
				if(string.Equals("Saved", (string)param))
				{
					SetPlayerId();

					UpdateRankingBoardUI();
				}
			}
		);
	}

	private void OnClickShare()
	{
		BMSoundHelper.Play("button");

		// The render camera is only on for the capture and is turned off again after the share
		// call.
		renderTextureCamera.gameObject.SetActive(true);

		Texture2D tex = null;
		tex = renderTextureCamera.BuildTexture2D();
		
		if(null == tex)
		{
			Debug.Log("Fail to Build Texture2D");
		}

		BMTool.ConvertToNonTransparent(tex);

		string subject = "Block Jam!";
		string webURL = string.Empty;

		// The store type picks which store link goes into the share text.
		if(PriveLio.Context.UncleBill.storeType == PlatformContext.StoreType.GoogleStore)
		{
			webURL = "https://play.google.com/store/apps/details?id=com.privelio.blockjam";
		}
		else
		{
			// Amazon store
			webURL = "amzn://apps/android?p=com.privelio.blockjam";
		}


		string textMessage = string.Format("Join the weekly tournament! #BlockJam {0}", webURL);

		NativeInterface.ShowShare(subject, textMessage, null);

		renderTextureCamera.gameObject.SetActive(false);
	}

	private void OnClickTryAgain()
	{
		BMSoundHelper.Play("button");

		UpdateRankingBoardUI();
	}

	private void OnClickRankingBoardClassicTab()
	{
		BMSoundHelper.Play("button");

		UpdateRankingUIWhenChangedMode(BJConst.GAME_MODE.CLASSIC);
	}

	private void OnClickRankinBoardBombTab()
	{
		BMSoundHelper.Play("button");

		UpdateRankingUIWhenChangedMode(BJConst.GAME_MODE.BOMB);
	}

	private void OnClickRankinBoardPlusTab()
	{
		BMSoundHelper.Play("button");

		UpdateRankingUIWhenChangedMode(BJConst.GAME_MODE.PLUS);
	}

	private void OnClickWinnerClassicTab()
	{
		BMSoundHelper.Play("button");

		UpdateWinnerUIWhenChangedMode(BJConst.GAME_MODE.CLASSIC);
	}



	private void OnClickWinnerBombTab()
	{
		BMSoundHelper.Play("button");

		UpdateWinnerUIWhenChangedMode(BJConst.GAME_MODE.BOMB);
	}

	private void OnClickWinnerPlusTab()
	{
		BMSoundHelper.Play("button");

		UpdateWinnerUIWhenChangedMode(BJConst.GAME_MODE.PLUS);
	}

	private void OnClickViewWinnerOK()
	{
		BMSoundHelper.Play("button");

		ChangeViewByIndex(VIEW.RANKING_BOARD);
	}

	// =====================================================================================
	// Update UI about onEnterPopup
	// =====================================================================================
	/// <summary>
	/// 1. Wait connect until connection success and when connect success, get ranking first page datas.
	/// </summary>
	private void UpdateRankingBoardUI()
	{
		// View Setting
		// =======================
		ChangeViewByIndex(VIEW.CONNECTING);
		
		
		// Time Out - Internet Error
		if(UnityEngine.Application.internetReachability == NetworkReachability.NotReachable)
		{
			// When the device is offline the method returns before the pooled cards are dropped,
			// so the cards already shown stay; the try again button runs this method again.
			ChangeViewByIndex(VIEW.FAIL_TO_CONNECT, MSG_FAIL_INTERNET);
			return;
		}
		

		// Cards from a previous fetch go back to the pool, so the fetch does not stack new cards
		// over old ones.
		AbandonAllCards();
		myrankingCardsInTop25.Clear();



		// Connection Success
		// =========================
		
		StartCoroutine(coUpdateWeeklyTournamentData());

		// At this point the coroutine has only issued its request, so this picks the tab and
		// scroll area for the current mode while the data is still loading.
		UpdateRankingUIWhenChangedMode(BJHelper.CurrentMode);


	}
	

	private void SetEmptyPlayerData(BJConst.GAME_MODE mode)
	{
		// Shows the stored player id in this mode's placeholder for a player who has no score row.
		tk2dTextMesh uiLabel = emptyMyScoreUI[(int)mode].transform.Find("userNameLabel").GetComponent<tk2dTextMesh>();
		uiLabel.text = PlayerPrefs.GetString("PLAYER_ID");
		uiLabel.Commit();
		
		emptyMyScoreUI[(int)mode].SetActive(true);
	}

	//Get UserRanking From Web
	private IEnumerator coUpdateWeeklyTournamentData()
	{
		WWW www = BJTournament.GetWWW();
		
		float st = Time.realtimeSinceStartup;

		Debug.Log("coUpdateWeeklyTournamentData Begin");
		
		yield return www;
		
		// This turns the start time into the elapsed seconds of the request, which are logged with
		// the outcome.
		st = Time.realtimeSinceStartup - st;
		
		if (www.error != null)
		{
			Debug.LogError("coUpdateWeeklyTournamentData : " + www.error);
			
			
			DWATTHelper.logEvent("WeeklyTournament_Test_Sec", "ERROR", st.ToString());
			
			ChangeViewByIndex(VIEW.FAIL_TO_CONNECT, MSG_FAIL_SERVER);
			
			yield break;
		}


		DWATTHelper.logEvent("WeeklyTournament_Test_Sec", "SUCCESS", st.ToString());
		


		// ========================================================
		// 이번주 토너먼트 유저 리스트 셋팅
		// ========================================================
		

		
		// Get Weeky Tournament User Ranking List
		haveAttendedTournaments = new bool[3];

		Hashtable rootTable = MiniJSON.jsonDecode(www.text) as Hashtable;

		// A body that does not decode to a JSON object is treated like a server error.
		if (rootTable == null)
		{
			ChangeViewByIndex(VIEW.FAIL_TO_CONNECT, MSG_FAIL_SERVER);

			yield break;
		}
		

		// 날짜 셋팅
		// =====================
		string serverTimeString = (string)rootTable["time"];
		// The countdown uses the server's time, not the device clock. It also sets serverDate,
		// which the winner check below reads. A countdown from an earlier fetch stops first.
		StopCoroutine("coUpdateTimeLeftFromServerTime");
		// Unity runs a coroutine's body up to its first yield inside StartCoroutine, so serverDate
		// is already parsed when the winner check below reads it.
		StartCoroutine("coUpdateTimeLeftFromServerTime", serverTimeString);






			// A missing or non-list value becomes null, which UpdateUserRankings shows as an empty
			// ranking.
			ArrayList new_classicTournaments = rootTable["blockjam_weekly_classic_this"] as ArrayList;
	
			UpdateUserRankings(BJConst.GAME_MODE.CLASSIC, new_classicTournaments);
	
			ArrayList new_bombTournaments = rootTable["blockjam_weekly_bomb_this"] as ArrayList;
			
			UpdateUserRankings(BJConst.GAME_MODE.BOMB, new_bombTournaments);
	
			ArrayList new_plusTournaments = rootTable["blockjam_weekly_plus_this"] as ArrayList;
			
			UpdateUserRankings(BJConst.GAME_MODE.PLUS, new_plusTournaments);

		
		
		// ========================================================
		// 우승자 셋팅 및 우승자 SHOW
		// ========================================================

		ArrayList classicTournaments = rootTable["blockjam_weekly_classic_last"] as ArrayList;

		// These calls also set haveAttendedTournaments, which the winner check below relies on.
		UpdateLastWeekWinner(BJConst.GAME_MODE.CLASSIC, classicTournaments);
		
		
		// for bomb
		ArrayList bombTournaments = rootTable["blockjam_weekly_bomb_last"] as ArrayList;
		
		UpdateLastWeekWinner(BJConst.GAME_MODE.BOMB, bombTournaments);


		// for plus
		ArrayList plusTournaments = rootTable["blockjam_weekly_plus_last"] as ArrayList;
		
		UpdateLastWeekWinner(BJConst.GAME_MODE.PLUS, plusTournaments);
		
		
		
		
		
		string didSeeLastWeekWinners = PlayerPrefs.GetString(DID_SEE_LASTWEEK_WINNERS_KEY);
		// The server date is reduced to its week base so that every day of the same week gives the
		// same six-digit string.
		string baseWeekString = BJTournament.GetBaseDateOfWeek(serverDate).ToString("yyMMdd");
		
		bool isNotSeeWinnerLastWeek = !String.Equals(baseWeekString, didSeeLastWeekWinners);
		
		bool haveAttendedTournament = false;
		
		for(int i = 0; i < haveAttendedTournaments.Length; i++) {
			if(haveAttendedTournaments[i]) {
				haveAttendedTournament = true;
				break;
			}
		}
		
		// The winner view shows at most once per week base, because showing it stores that week's
		// string, and only when the player is in at least one last-week list.
		if(isNotSeeWinnerLastWeek && haveAttendedTournament) {
			ChangeViewByIndex(VIEW.WINNIER);
		} else {
			ChangeViewByIndex(VIEW.RANKING_BOARD);
		}
		
	}

	private void UpdateUserRankings(BJConst.GAME_MODE mode, ArrayList results)
	{
		// The placeholder is hidden first and shown again below only when no row for the player is
		// found.
		emptyMyScoreUI[(int)mode].SetActive(false);
		emptyRankingNotice[(int)mode].SetActive(results == null);
		
		if(results == null) {
			print( "___ [NOW] No ranking data : " + mode.ToString() );
			
			SetEmptyPlayerData(mode);
			
			
		} else {
			
			bool findMyScore = false;
			
			// Set User
			for(int i = 0; i < results.Count; i++) {
				Dictionary<string, object> rankDIC = HashtableToDictionary<string, object> ((Hashtable)results[i]);

				// Rows are matched to the player by device identifier; if several rows match, the
				// last one fills the card.
				if(rankDIC["playerid"].ToString() == SystemInfo.deviceUniqueIdentifier) {
					UserRankingCard card = myScoreCards[(int)mode];
					card.SetDataForMyCard(rankDIC);
					findMyScore = true;
				}
			}
			
			
			tk2dUIScrollableArea scrollArea = rankingScrollArea[(int)mode];
			Transform scrollParent = scrollArea.transform.Find("Container");
			
			
			// Each row gets a pooled card, except that a final row belonging to the player is
			// skipped, since the player's own card already shows it.
			for(int i = 0; i < results.Count; i ++) {
				Dictionary<string, object> rankDIC = HashtableToDictionary<string, object> ((Hashtable)results[i]);
				bool isMe = rankDIC["playerid"].ToString() == SystemInfo.deviceUniqueIdentifier;
				
				// 마지막 카드(Line)는 표시하지 않는다
				if(i == results.Count -1 && isMe)
					break;
				
				// 스코어 칸을 꾹꾹 채워넣기
				UserRankingCard tempCard = BMPool.GetItem<UserRankingCard>(UserRankingCard.CARD_NAME, scrollParent);
				
				if(isMe) {
					myrankingCardsInTop25.Add(tempCard);
					tempCard.SetYellowTextColor();
				}
				
				tempCard.SetData(rankDIC);
				// Cards stack downward from y = -1, so rows 0, 1 and 2 sit at -1, -2.7 and -4.4.
				tempCard.transform.localPosition = new Vector3(0, i * -CARD_GAP - 1, 0);
			}
			
			
			if(!findMyScore) {
				SetEmptyPlayerData(mode);
			}
			
			// For example, 26 rows with the player found give 25 cards and a content length of 25
			// × 1.7 = 42.5.
			int rankingCardCount = findMyScore ? results.Count - 1 : results.Count;
			scrollArea.ContentLength = rankingCardCount * CARD_GAP;
		}
	}

	private void UpdateLastWeekWinner(BJConst.GAME_MODE mode, ArrayList results)
	{
		// Hidden by default and shown below only when the player appears in last week's list.
		this.winnerMyRanking[ (int)mode ].gameObject.SetActive( false );

		if( results == null )
		{
			print( "___ [Last] No ranking data : " + mode.ToString() );
		}
		else
		{
			WinnerOnPodium[] bossWinners = modeWinners[ (int)mode ];
			
			// The loop stops before the final entry and at the slot count; 5 entries and 3 slots
			// fill slots 0 to 2, while 3 entries and 3 slots fill only slots 0 and 1.
			for(int i = 0; i < results.Count - 1; i ++)
			{
				//최종 일등 발생
				
				if( i >= bossWinners.Length )
					break;
				
				Dictionary<string, object> rankDIC = HashtableToDictionary<string, object> ((Hashtable)results[i]);

				bossWinners[ i ].SetData( rankDIC );
			}
			
			
			
			
			
			
			// 이 유저가 우승자인지 확인하고, 보여줌.
			
			Dictionary<string, object> mydata = null;
			// Unlike the podium loop, this scan includes the final entry.
			foreach(object result in results)
			{
				Dictionary<string, object> rankDIC = HashtableToDictionary<string, object> ((Hashtable)result);

				if(rankDIC["playerid"].ToString() == SystemInfo.deviceUniqueIdentifier)
				{
					mydata = HashtableToDictionary<string, object>((Hashtable)result);
				}
			}
			
			if(mydata != null)
			{
				this.winnerMyRanking[ (int)mode ].gameObject.SetActive( true );

				tk2dTextMesh uiLabel = this.winnerMyRanking[ (int)mode ].Find("rankingLabel").GetComponent<tk2dTextMesh>();
				// The N0 format adds group separators, so rank 1234 shows as #1,234 under a
				// culture that uses commas.
				uiLabel.text = string.Format("#{0}", Convert.ToInt32(mydata["rank"]).ToString("N0") );
				uiLabel.Commit();
			}

			haveAttendedTournaments[(int) mode] = (mydata != null);
		}
	}

	//Set Weekly Ranking Time Left
	private IEnumerator coUpdateTimeLeftFromServerTime(string dateString)
	{
		// ServerDate를 저장해서 화면에혐시할 가장 최근 날짜(전주 우승자 목록) 계산할 때 사용
		string formatString = "yyyyMMddHHmmss";
		// ParseExact throws a FormatException if the server string is not exactly 14 digits in
		// this layout, and the countdown never starts.
		serverDate = DateTime.ParseExact(dateString, formatString, null);
		

		// The remaining time runs from the server's moment to the week end, so a wrong device
		// clock does not change it.
		TimeSpan ts = BJTournament.GetEndDateOfWeek(serverDate) - serverDate;
		
		while(true) {
			timeLeftLabels[0].text = System.Convert.ToString(ts.Days);
			timeLeftLabels[1].text = System.Convert.ToString(ts.Hours);
			timeLeftLabels[2].text = System.Convert.ToString(ts.Minutes);
			timeLeftLabels[3].text = System.Convert.ToString(ts.Seconds);

			yield return new WaitForSeconds(1);

			// After the first read, the countdown subtracts one second per tick and does not read
			// the server time again.
			ts = ts.Subtract(TimeSpan.FromSeconds(1));

			if(ts.TotalSeconds <= 0) {
				// At zero the whole board reloads, which fetches the new week and starts a new
				// countdown from fresh server time.
				UpdateRankingBoardUI();
				yield break;
			}
		}
	}

	private void ChangeViewByIndex(VIEW index, string description = "")
	{
		for(int i = 0; i < views.Length; i ++) {
			// Exactly one view is active, the one whose position matches the enum value.
			views[i].SetActive((int)index == i);
		}
		
		timeLeftLabels[0].transform.parent.parent.parent.gameObject.SetActive(index == VIEW.RANKING_BOARD);

		switch(index)
		{
		case VIEW.CONNECTING:
			face[0].AnimateConnecting();
			break;
			
		case VIEW.FAIL_TO_CONNECT:
			face[1].AnimateSplitGeh();
			tk2dTextMesh uiLabel = views[(int)index].transform.Find("Desc").GetComponent<tk2dTextMesh>();
			uiLabel.text = description;
			uiLabel.Commit();
			break;
			
		case VIEW.WINNIER:
			BMSoundHelper.Play("confetti");

			// Opens the winner view on the podium of the mode currently being played.
			UpdateWinnerUIWhenChangedMode(BJHelper.CurrentMode);
			
			string baseWeekString = BJTournament.GetBaseDateOfWeek(serverDate).ToString("yyMMdd");
			
			// Recording the week here, on display, is what keeps the winner view from showing
			// again for the same week.
			PlayerPrefs.SetString(DID_SEE_LASTWEEK_WINNERS_KEY, baseWeekString);
			PlayerPrefs.Save();
			
			
			break;
			
		default:
			break;
		}
	}

	private void UpdateRankingUIWhenChangedMode(BJConst.GAME_MODE _mode)
	{
		int tabCount = 4;
		for(int i = 0; i < tabCount; i ++) {
			// The tab and its scroll area switch together, so only the chosen mode's list is
			// visible.
			rankingTabs[i].IsOn = (int) _mode ==  i;
			rankingScrollArea[i].gameObject.SetActive((int) _mode == i);
		}
		
		
		foreach(UserRankingCard card in myrankingCardsInTop25) {
			card.SetYellowTextColor();
		}
		
		// Each tab change starts a new medal sequence over the pooled cards in use.
		StartCoroutine(coPlayHighScoreCardParticle());
	}

	private void UpdateWinnerUIWhenChangedMode(BJConst.GAME_MODE _mode)
	{
		int tabCount = 4;
		for(int i = 0; i < tabCount; i ++) {
			winnerTabs[i].IsOn = (int) _mode ==  i;
			// The tab and its podium switch together, like the ranking tabs.
			podiums[i].SetActive((int) _mode == i);
		}
	}



	// =====================================================================================
	// Utils & Private Methods
	// =====================================================================================
	private Dictionary<K, V> HashtableToDictionary<K, V> (Hashtable table)
	{
		Debugger.Assert(table != null, "HashtableToDictionary : parameter table is null");
		
		Dictionary<K, V> newList = new Dictionary<K, V>();
		
		foreach(DictionaryEntry d in table )
		{
			// The casts throw InvalidCastException if a key or value is not of the requested type.
			newList.Add((K)d.Key, (V)d.Value);
		}
		return newList;
	}



	private void SetPlayerId()
	{
		string deviceID = SystemInfo.deviceUniqueIdentifier;
		// Getting back the device id as the default means no id has been stored yet, which
		// triggers generating one.
		string id = PlayerPrefs.GetString("PLAYER_ID", deviceID);

		string playerID = "ID";
		string charset = "0123456789";
		
		if(id.Equals(deviceID)) {
			// The id is "ID" followed by 8 random digits, for example ID04719382, 10 characters in
			// all.
			for(int i = 0; i < 8; i++)
        		playerID += charset[UnityEngine.Random.Range(0, charset.Length)];
			
			PlayerPrefs.SetString("PLAYER_ID", playerID);
			PlayerPrefs.Save();
		}
	}

	void AbandonAllCards()
	{
		// Every card of this pool name that is in use goes back to the pool, across all three
		// modes' scroll areas.
		List<GameObject> cards = BMPool.GetUsingItems(UserRankingCard.CARD_NAME);
		
		for(int i = 0; i < cards.Count; i ++) {
			BMPool.Abandon(cards[i]);
		}
	}

	IEnumerator coPlayHighScoreCardParticle()
	{
		// Medal particles play on the cards in use one after another, 0.8 seconds apart.
		List<GameObject> usableItems = BMPool.GetUsingItems<UserRankingCard>(null);
		
		foreach(GameObject go in usableItems)
		{
			go.GetComponent<UserRankingCard>().PlayMedalParticle();
			yield return new WaitForSeconds(0.8f);
		}
	}

	private void OnEscape()
	{
		// The escape key closes the popup like the close button, but without the button sound.
		Scene.ClosePopup("WeeklyTournamentAPopup", null);
	}

	private void CheckInspectorMember()
	{
		Debugger.Assert(cam != null, "Inspector member cam is null");
		Debugger.Assert(curtain != null, "Inspector member curtain is null");
		Debugger.Assert(renderTextureCamera != null, "Inspector member renderTextureCamera is null");
		Debugger.Assert(timeLeftLabels != null, "Inspector member timeLeftLabels is null");
		Debugger.Assert(rankingScrollArea != null, "Inspector member rankingScrollArea is null");
		Debugger.Assert(myScoreCards != null, "Inspector member myScoreCards is null");
		Debugger.Assert(podiums != null, "Inspector member podiums is null");
		Debugger.Assert(emptyRankingNotice != null, "Inspector member emptyRankingNotice is null");
		Debugger.Assert(emptyMyScoreUI != null, "Inspector member emptyMyScoreUI is null");
		Debugger.Assert(views != null, "Inspector member views is null");
		Debugger.Assert(bombWinners != null, "Inspector member bombWinners is null");
		Debugger.Assert(classicWinners != null, "Inspector member classicWinners is null");
		Debugger.Assert(plusWinners != null, "Inspector member plusWinners is null");
		Debugger.Assert(winnerTabs != null, "Inspector member winnerTabs is null");
		Debugger.Assert(rankingTabs != null, "Inspector member rankingTabs is null");
		Debugger.Assert(winnerMyRanking != null, "Inspector member winnerMyRanking is null");
		
	}
}
