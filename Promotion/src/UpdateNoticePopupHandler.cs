/*
 * Sets nothing up beyond a null check of its two inspector fields in Awake, and closes itself by
 * name from either the close button or escape.
 */
using UnityEngine;
using System;
using PriveLio.Diagnostics;

/// <summary>
/// Shows a static update notice. It keeps no state, so entering and leaving do nothing.
/// </summary>
public class UpdateNoticePopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase 
{
	//----------------------------------------------------------------------------------------------------
	// Inspector Memeber
	//----------------------------------------------------------------------------------------------------
	[SerializeField] private Camera cam;
	/// <summary>
	/// Both serialized fields are read only by CheckInspectorMember; no other code in this class
	/// uses them.
	/// </summary>
	[SerializeField] private GameObject curtain;


	//---------------------------------------------------------------------------------------------------
	// Lyfecycle Methods
	//---------------------------------------------------------------------------------------------------
	private void Awake()
	{
		CheckInspectorMember();
	}


	//---------------------------------------------------------------------------------------------------
	// Implement IPopupWnd
	//---------------------------------------------------------------------------------------------------
	public void DoDataExchange()
	{
	}

	/// <summary>
	/// The parameter is ignored, so a caller may pass any value, including null.
	/// </summary>
	public void OnEnterPopup( object param ) 
	{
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
		// No result argument is passed here, unlike WarningPopupHandler, whose callers cast the
		// result to bool.
		Scene.ClosePopup( "UpdateNoticePopup" );
	}


	//----------------------------------------------------------------------------------------------------
	// Esacpe Action
	//----------------------------------------------------------------------------------------------------
	private void OnEscape()
	{
		// Escape and the close button both close without a result.
		Scene.ClosePopup( "UpdateNoticePopup" );
	}
	

	//----------------------------------------------------------------------------------------------------
	// Assertion
	//----------------------------------------------------------------------------------------------------
	private void CheckInspectorMember()
	{
		// Only cam and curtain are checked because they are the only inspector fields this handler
		// declares.
		Debugger.Assert( cam != null, "Inspector member cam is null" );
		Debugger.Assert( curtain != null, "Inspector member curtain is null" );
	}
}
