/*
 * Lets the player change the tournament name stored in PlayerPrefs under "PLAYER_ID".
 * Scene.ShowPopup calls OnEnterPopup, which fills the text input from PlayerPrefs. The save click
 * writes a non-empty input back and flushes it. The popup then closes through Scene.ClosePopup, so
 * the opener's callback receives "Saved". The close click and the escape action close it with a
 * null result instead.
 */
using UnityEngine;
using System;
using PriveLio.Diagnostics;

/// <summary>
/// Edits the name shown in the weekly tournament (PLAYER_ID). Saving closes with "Saved".
/// </summary>
public class EditPlayerNamePopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase 
{
	//----------------------------------------------------------------------------------------------------
	// Inspector Memeber
	//----------------------------------------------------------------------------------------------------
	[SerializeField] private Camera cam;
	[SerializeField] private GameObject curtain;

	public tk2dUITextInput nameInput;


	//---------------------------------------------------------------------------------------------------
	// Lyfecycle Methods
	//---------------------------------------------------------------------------------------------------
	private void Awake()
	{
		// Debugger.Assert only logs an error, so Awake carries on even when a field is unset.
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
		// This runs on every opening, so text left unsaved from an earlier opening is replaced by
		// the stored name. A missing key gives an empty string.
		nameInput.Text = PlayerPrefs.GetString( "PLAYER_ID" );
	}

	public void OnLeavePopup()
	{
	}


	//----------------------------------------------------------------------------------------------------
	// Common Methods
	//----------------------------------------------------------------------------------------------------
	/// <summary>
	/// An empty name is not saved, and the popup stays open.
	/// </summary>
	private void OnClickSave()
	{
		BMSoundHelper.Play( "button" );
		if( string.IsNullOrEmpty( nameInput.Text ) ) return;

		PlayerPrefs.SetString( "PLAYER_ID", nameInput.Text );
		// Flushes to disk now instead of leaving the write in memory until PlayerPrefs is next
		// saved.
		PlayerPrefs.Save();
		// ClosePopup calls OnLeavePopup and hides the object. It then passes "Saved" to the
		// ShowPopup callback, which lets the opener tell a save from a cancel, whose result is
		// null.
		Scene.ClosePopup( "EditPlayerNamePopup", "Saved" );
	}
	private void OnClickClose()
	{
		BMSoundHelper.Play( "button" );
		// The typed text is not saved; the next OnEnterPopup overwrites it.
		Scene.ClosePopup( "EditPlayerNamePopup" );
	}


	//----------------------------------------------------------------------------------------------------
	// Esacpe Action
	//----------------------------------------------------------------------------------------------------
	private void OnEscape()
	{
		Scene.ClosePopup( "EditPlayerNamePopup" );
	}
	

	//----------------------------------------------------------------------------------------------------
	// Assertion
	//----------------------------------------------------------------------------------------------------
	private void CheckInspectorMember()
	{
		Debugger.Assert( cam != null, "Inspector member cam is null" );
		Debugger.Assert( curtain != null, "Inspector member curtain is null" );
		Debugger.Assert( nameInput != null, "Inspector member nameInput is null" );
	}
}
