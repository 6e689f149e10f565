/*
 * Scene, popup and overlay handlers each pair enter and leave calls, which take an untyped
 * parameter, with a data-exchange hook. Scroll pages report changes and updates by page index, and
 * levels by page and level index.
 */
using UnityEngine;

public enum DIRECTION 
{ 
	NONE, 
	UP, 
	DOWN, 
	LEFT, 
	RIGHT, 
	RANDOM 
};

public interface IHandlerBase {
	void DoDataExchange();
}

public interface IPopupWnd : IHandlerBase {
	void OnEnterPopup(object param);
	void OnLeavePopup();
}

public interface IGameScene : IHandlerBase {
	void OnEnterScene(object param);
	void OnLeaveScene();
}

public interface IUIOverlay : IHandlerBase {
	void OnEnterUIOveray(object param);
	void OnLeaveUIOveray();
}

public interface IAnimationHandler {
	System.Collections.IEnumerator CoShowAnimation();
	System.Collections.IEnumerator CoHideAnimation();
}

public interface IScrollPage {
	void OnChangedPage( tk2dUIScrollPage scrollPage, GameObject page, int pageIndex );
	void OnUpdatePage( tk2dUIScrollPage scrollPage, GameObject page, int pageIndex );
}

public interface IScrollLevel : IScrollPage
{
	/// <summary>
	/// Implementations must assign enable before returning, as C# requires of out parameters.
	/// </summary>
	void OnUpdateLevel( tk2dUIScrollPage scrollPage, GameObject level, int pageIndex, 
	  					int levelIndex, out bool enable );
}


public enum LocaleType : int
{
	EN,
	SE,
	DK,
	NO,
	DE,
	/// <summary>
	/// This equals 5, the count of locales before it.
	/// </summary>
	MAX_LOCALE,
};
