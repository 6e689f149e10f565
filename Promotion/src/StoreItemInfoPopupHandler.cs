/*
 * Explains one store item. OnEnterPopup parses the string param into an ItemType and activates
 * only the page whose index equals the enum value, so pages must be ordered YUMYUM, UNDO. Close
 * and escape both end through Scene.ClosePopup with a null result.
 */
using UnityEngine;
using System;
using PriveLio.Diagnostics;

/// <summary>
/// Explains a store item: the param ("YUMYUM" or "UNDO") shows only that item's page.
/// </summary>
public class StoreItemInfoPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase 
{
	//----------------------------------------------------------------------------------------------------
	// Inspector Memeber
	//----------------------------------------------------------------------------------------------------
	[SerializeField] private Camera cam;
	[SerializeField] private GameObject curtain;

	/// <summary>
	/// Indexed by ItemType.
	/// </summary>
	public GameObject[] pages;


	//---------------------------------------------------------------------------------------------------
	// Lyfecycle Methods
	//---------------------------------------------------------------------------------------------------
	private void Awake()
	{
		// Only logs missing inspector fields; the popup still works as far as its other fields
		// allow.
		CheckInspectorMember();
	}


	//---------------------------------------------------------------------------------------------------
	// Implement IPopupWnd
	//---------------------------------------------------------------------------------------------------
	public void DoDataExchange()
	{
	}

	public void OnEnterPopup( object param ) 
	{
		// Enum.Parse here is case-sensitive. "yumyum" throws ArgumentException, a null param
		// throws ArgumentNullException, and a non-string param fails the cast.
		ItemType type = (ItemType)Enum.Parse( typeof( ItemType ), (string)param );
		for( int i=0; i<pages.Length; ++i )
		{
			// For example, "UNDO" is 1, so page 0 is hidden and page 1 is shown. Any page past the
			// last enum value stays hidden.
			pages[i].SetActive( i == (int)type );
		}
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
		// The null result tells the opener's callback that nothing was chosen.
		Scene.ClosePopup( "StoreItemInfoPopup" );
	}


	//----------------------------------------------------------------------------------------------------
	// Esacpe Action
	//----------------------------------------------------------------------------------------------------
	private void OnEscape()
	{
		Scene.ClosePopup( "StoreItemInfoPopup" );
	}
	

	//----------------------------------------------------------------------------------------------------
	// Assertion
	//----------------------------------------------------------------------------------------------------
	private void CheckInspectorMember()
	{
		Debugger.Assert( cam != null, "Inspector member cam is null" );
		Debugger.Assert( curtain != null, "Inspector member curtain is null" );
		Debugger.Assert( pages != null, "Inspector member pages is null" );
	}
}
