// The level "Play" as the host loads it: every popup an inactive object tree named as the popup,
// its inspector fields set as its prefab would set them. Art is left out: the objects are blank.
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class PlayScene
{
	/// <summary>
	/// The four names give four tabs, scroll areas and podiums below, each named by prefixing:
	/// "Bomb" gives BombTab, BombRanking and BombPodium. The cards, notices and winners built per
	/// mode use only the first three.
	/// </summary>
	private static readonly string[] MODES = { "Classic", "Bomb", "Plus", "Spare" };

	/// <summary>
	/// Each popup is its own root, created in the order called here. Engine.objects keeps that
	/// order, so a scan such as Camera.main picks the earliest-built active match once popups are
	/// shown.
	/// </summary>
	public static void Build()
	{
		// Director is a child of an active root named 1.Director, not a root itself, so
		// GameObject.Find("Director") finds nothing and the path 1.Director/Director is needed to
		// reach it.
		Node( "Director", new GameObject( "1.Director" ) );

		Popup<AboutPopupHandler>( "AboutPopup" );
		Popup<UpdateNoticePopupHandler>( "UpdateNoticePopup" );

		UnlockModePopupHandler unlock = Popup<UnlockModePopupHandler>( "UnlockModePopup" );
		// The indices follow the names: modes[0] is CLASSIC and modes[2] is PLUS.
		unlock.modes = Nodes( unlock.gameObject, "CLASSIC", "BOMB", "PLUS" );

		WarningPopupHandler warning = Popup<WarningPopupHandler>( "WarningPopup" );
		warning.description = Node<TextMesh>( "description", warning.gameObject );

		ConfirmPopupHandler confirm = Popup<ConfirmPopupHandler>( "ConfirmPopup" );
		confirm.titleLabel = Node<TextMesh>( "title", confirm.gameObject );
		confirm.descriptionLabel = Node<TextMesh>( "description", confirm.gameObject );
		// buttonMode[0] is the one-button layout and buttonMode[1] the two-button one.
		confirm.buttonMode = Nodes( confirm.gameObject, "OneButton", "TwoButtons" );

		BuildStore();

		StoreItemInfoPopupHandler info = Popup<StoreItemInfoPopupHandler>( "StoreItemInfoPopup" );
		info.pages = Nodes( info.gameObject, "YumYumPage", "UndoPage" );

		BuildResult();
		BuildTutorial();
		BuildTournament();

		EditPlayerNamePopupHandler edit = Popup<EditPlayerNamePopupHandler>( "EditPlayerNamePopup" );
		edit.nameInput = Node<tk2dUITextInput>( "nameInput", edit.gameObject );
	}

	private static void BuildStore()
	{
		StorePopupHandler store = Popup<StorePopupHandler>( "StorePopup" );
		// The field holds the CountAnimation, not the TextMesh; both sit on the node gemCount.
		store.totalGemCountLabel = Node<TextMesh>( "gemCount", store.gameObject ).gameObject.AddComponent<CountAnimation>();
		// Tab i matches tabContents[i]: index 0 is items, index 1 is gems.
		store.tabs = new[] { Node<tk2dUIToggleButton>( "ItemTab", store.gameObject ), Node<tk2dUIToggleButton>( "GemTab", store.gameObject ) };
		store.tabContents = Nodes( store.gameObject, "ItemContent", "GemContent" );
		// The YumYum item costs 500 and rewards 1500, and the undo item costs 300 and rewards 5;
		// both hang under ItemContent, the first tab.
		Item( "YumYumButton", store.tabContents[0], ItemType.YUMYUM, 500, 1500 );
		Item( "UndoButton", store.tabContents[0], ItemType.UNDO, 300, 5 );
		// Both ad groups live under GemContent, the second tab.
		store.purchasedGroup = Node( "AdsRemoved", store.tabContents[1] );
		store.notPurchasedGroup = Node( "RemoveAds", store.tabContents[1] );
	}

	private static void BuildResult()
	{
		ResultAPopupHandler result = Popup<ResultAPopupHandler>( "ResultAPopup" );
		result.currentScoreLabel = Node<TextMesh>( "scoreLabel", result.gameObject );
		result.currentScoreLabel.gameObject.AddComponent<CountAnimation>();
		// The label sits two levels down, at Best/bestLabel, not directly under the popup.
		result.highScoreLabel = Node<TextMesh>( "bestLabel", Node( "Best", result.gameObject ) );
		result.highScoreLabel.gameObject.AddComponent<Renderer>();
		result.titleLabel = Node<TextMesh>( "title", result.gameObject );
		// A one-element array.
		result.forNoNewHighScore = Nodes( result.gameObject, "NoNewRecord" );
		result.retryButton = Node( "RetryButton", result.gameObject );
		result.renderTextureCamera = ShareCamera( result.gameObject );
	}

	private static void BuildTutorial()
	{
		TutorialAPopupHandler tutorial = Popup<TutorialAPopupHandler>( "TutorialAPopup" );
		tutorial.pages = Nodes( tutorial.gameObject, "Page0", "Page1", "Page2", "Page3" );
		foreach( GameObject page in tutorial.pages ) Slides( page );
		// Board and the missions belong to Page1, which also holds the SlideObjects made by the
		// loop above.
		tutorial.blockJam = Node<BlockJam>( "Board", tutorial.pages[1] );
		tutorial.missions = Nodes( tutorial.pages[1], "Mission0", "Mission1", "Mission2", "Mission3" );
		foreach( GameObject mission in tutorial.missions )
		{
			// finger, like Basic and Night below, is kept only as a named child; no field refers
			// to it.
			Node( "finger", mission );
			Slides( mission );
		}
		Node<tk2dUIItem>( "Basic", tutorial.pages[2] );
		Node<tk2dUIItem>( "Night", tutorial.pages[2] );
	}

	private static void BuildTournament()
	{
		WeeklyTournamentAPopupHandler tournament = Popup<WeeklyTournamentAPopupHandler>( "WeeklyTournamentAPopup" );
		GameObject root = tournament.gameObject;
		tournament.renderTextureCamera = ShareCamera( root );

		tournament.views = Nodes( root, "Connecting", "FailToConnect", "RankingBoard", "Winner" );
		// Only Connecting and FailToConnect get a face, so face[0] and face[1] match views[0] and
		// views[1].
		tournament.face = new[] { Face( tournament.views[0] ), Face( tournament.views[1] ) };
		Node<tk2dTextMesh>( "Desc", tournament.views[1] );

		// The labels node is nested as TimeLeft/Frame/Labels. The labels come out as days, hours,
		// minutes, seconds, so timeLeftLabels[2] is minutes.
		GameObject labels = Node( "Labels", Node( "Frame", Node( "TimeLeft", root ) ) );
		tournament.timeLeftLabels = new[] { "days", "hours", "minutes", "seconds" }.Select( name => Node<TextMesh>( name, labels ) ).ToArray();

		GameObject board = tournament.views[2];
		tournament.rankingTabs = MODES.Select( mode => Node<tk2dUIToggleButton>( mode + "Tab", board ) ).ToArray();
		tournament.modeTabs = Nodes( board, "ModeTab0", "ModeTab1" );
		tournament.rankingScrollArea = MODES.Select( mode => Node<tk2dUIScrollableArea>( mode + "Ranking", board ) ).ToArray();
		// Each area gets a child named Container, which is not stored.
		foreach( tk2dUIScrollableArea area in tournament.rankingScrollArea ) Node( "Container", area.gameObject );
		// myScoreCards[i] sits in rankingScrollArea[i] for Classic, Bomb and Plus. SpareRanking
		// gets no card and no empty notices.
		tournament.myScoreCards = Enumerable.Range( 0, 3 ).Select( i => Card( "MyCard", tournament.rankingScrollArea[i].gameObject ) ).ToArray();
		tournament.emptyRankingNotice = Enumerable.Range( 0, 3 ).Select( i => Node( "NoRanking", tournament.rankingScrollArea[i].gameObject ) ).ToArray();
		tournament.emptyMyScoreUI = Enumerable.Range( 0, 3 ).Select( i => Node( "NoMyScore", tournament.rankingScrollArea[i].gameObject ) ).ToArray();
		foreach( GameObject empty in tournament.emptyMyScoreUI ) Node<tk2dTextMesh>( "userNameLabel", empty );

		GameObject winner = tournament.views[3];
		tournament.winnerTabs = MODES.Select( mode => Node<tk2dUIToggleButton>( mode + "Tab", winner ) ).ToArray();
		tournament.podiums = MODES.Select( mode => Node( mode + "Podium", winner ) ).ToArray();
		// podiums follow MODES, so indices 0 to 2 are Classic, Bomb and Plus; the Spare podium
		// gets no winners.
		tournament.classicWinners = Winners( tournament.podiums[0] );
		tournament.bombWinners = Winners( tournament.podiums[1] );
		tournament.plusWinners = Winners( tournament.podiums[2] );
		tournament.winnerMyRanking = Enumerable.Range( 0, 3 ).Select( i => Node( "MyRanking", tournament.podiums[i] ).transform ).ToArray();
		foreach( Transform ranking in tournament.winnerMyRanking ) Node<tk2dTextMesh>( "rankingLabel", ranking.gameObject );

		// The card template has no parent, so it is a root. Resources.Add takes its whole tree out
		// of Engine.objects, so the frame loop neither finds nor wakes it. It stays loadable under
		// CARD_NAME, and Instantiate copies it with the medal node already off.
		Resources.Add( UserRankingCard.CARD_NAME, Card( UserRankingCard.CARD_NAME, null ).gameObject );
	}

	/// <summary>
	/// The root is deactivated before the handler is added, so frames run neither Awake nor Start
	/// on the handler until the popup is activated. The fields set here are therefore in place
	/// before either runs.
	/// </summary>
	private static T Popup<T>( string name ) where T : MonoBehaviour, new()
	{
		GameObject root = new GameObject( name );
		root.SetActive( false );
		T handler = root.AddComponent<T>();
		// Set looks up the field on the handler's runtime type with non-public instance flags. cam
		// and curtain must be non-public fields there, and not private ones of a base class, or
		// GetField returns null and the call throws NullReferenceException.
		Set( handler, "cam", Node<Camera>( "Camera", root ) );
		Set( handler, "curtain", Node( "curtain", root ) );
		return handler;
	}

	private static void Set( object target, string field, object value )
	{
		target.GetType().GetField( field, BindingFlags.Instance | BindingFlags.NonPublic ).SetValue( target, value );
	}

	private static GameObject Node( string name, GameObject parent )
	{
		GameObject go = new GameObject( name );
		// A null parent makes the node a root.
		go.transform.SetParent( parent == null ? null : parent.transform );
		return go;
	}

	private static T Node<T>( string name, GameObject parent ) where T : Component, new()
	{
		return Node( name, parent ).AddComponent<T>();
	}

	/// <summary>
	/// ToArray forces every node to be created now, in the order of the names. Without it the query
	/// would stay deferred, and a discarded result, as in Slides, would create nothing.
	/// </summary>
	private static GameObject[] Nodes( GameObject parent, params string[] names )
	{
		return names.Select( name => Node( name, parent ) ).ToArray();
	}

	private static void Item( string name, GameObject parent, ItemType type, int price, int reward )
	{
		ItemInfo info = Node<tk2dUIItem>( name, parent ).gameObject.AddComponent<ItemInfo>();
		info.itemType = type;
		info.price = price;
		info.reward = reward;
	}

	private static void Slides( GameObject parent )
	{
		// The slide array is dropped; the slides exist only as children of SlideObjects.
		Nodes( Node<SlideObejctsInOrder>( "SlideObjects", parent ).gameObject, "Slide0", "Slide1" );
	}

	/// <summary>
	/// The camera node is deactivated on its own, so it stays inactive even after its popup is
	/// activated, and Camera.main cannot pick it while it is off.
	/// </summary>
	private static RenderTextureCamera ShareCamera( GameObject parent )
	{
		GameObject go = Node<Camera>( "RenderTextureCamera", parent ).gameObject;
		go.SetActive( false );
		return go.AddComponent<RenderTextureCamera>();
	}

	private static TMFace Face( GameObject parent )
	{
		TMFace face = Node<TMFace>( "face", parent );
		face.gameObject.AddComponent<Animation>();
		return face;
	}

	/// <summary>
	/// The medal node is switched off in every card, including the parentless template built in
	/// BuildTournament.
	/// </summary>
	private static UserRankingCard Card( string name, GameObject parent )
	{
		UserRankingCard card = Node<UserRankingCard>( name, parent );
		card.rankLabel = Node<tk2dTextMesh>( "rank", card.gameObject );
		card.nameLabel = Node<tk2dTextMesh>( "name", card.gameObject );
		card.scoreLabel = Node<tk2dTextMesh>( "score", card.gameObject );
		card.medalParticle = Node( "medal", card.gameObject );
		card.medalParticle.SetActive( false );
		return card;
	}

	/// <summary>
	/// Winners come back in podium order: index 0 is First, 1 is Second and 2 is Third, each with
	/// name and score labels.
	/// </summary>
	private static WinnerOnPodium[] Winners( GameObject podium )
	{
		return new[] { "First", "Second", "Third" }.Select( place => {
			WinnerOnPodium winner = Node<WinnerOnPodium>( place, podium );
			winner.nameLabel = Node<tk2dTextMesh>( "name", winner.gameObject );
			winner.scoreLabel = Node<tk2dTextMesh>( "score", winner.gameObject );
			return winner;
		} ).ToArray();
	}
}
