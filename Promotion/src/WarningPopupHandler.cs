/*
 * Shows a yes/no warning popup whose text is chosen by a BJConst.WARNING_TYPE passed as param. It
 * closes with a boolean result: true from the OK button, false from the close button or escape.
 * OnEnterPopup plays the warning sound before setting the text.
 */
using UnityEngine;
using System;
using PriveLio.Diagnostics;

public class WarningPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase 
{
	//----------------------------------------------------------------------------------------------------
	// Inspector Memeber
	//----------------------------------------------------------------------------------------------------
	[SerializeField] private Camera cam;
	[SerializeField] private GameObject curtain;

	public TextMesh description;

	
	/// <summary>
	/// Indexed by the integer value of WARNING_TYPE, so only the values 0 and 1 have a message, and
	/// any other value puts the index out of range.
	/// </summary>
	private string[] messages = new string[]{	"Your current game will be over.\nAre you sure?",
												"Do you really want to quit a game?"
											};


	//----------------------------------------------------------------------------------------------------
	// Lyfecycle Methods
	//----------------------------------------------------------------------------------------------------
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

	public void OnEnterPopup( object param ) 
	{
		BMSoundHelper.Play( "warning" );
		// param must hold a WARNING_TYPE for this cast, and the popup does not keep it after
		// setting the text.
		UpdateDescription( (BJConst.WARNING_TYPE)param );
	}

	public void OnLeavePopup()
	{
	}


	//----------------------------------------------------------------------------------------------------
	// Common Methods
	//----------------------------------------------------------------------------------------------------
	private void OnClickOk()
	{
		BMSoundHelper.Play( "button" );
		// true is the only positive answer; OnClickClose and OnEscape both return false, so escape
		// counts as declining.
		Scene.ClosePopup( "WarningPopup", true );
	}
	private void OnClickClose()
	{
		BMSoundHelper.Play( "button" );
		Scene.ClosePopup( "WarningPopup", false );
	}

	
	//----------------------------------------------------------------------------------------------------
	// Helper Methods
	//----------------------------------------------------------------------------------------------------
	private void UpdateDescription( BJConst.WARNING_TYPE type )
	{
		description.text = messages[(int)type];
	}


	//----------------------------------------------------------------------------------------------------
	// Esacpe Action
	//----------------------------------------------------------------------------------------------------
	private void OnEscape()
	{
		// Unlike OnClickClose it plays no sound, but it gives the same false result.
		Scene.ClosePopup( "WarningPopup", false );
	}
	

	//----------------------------------------------------------------------------------------------------
	// Assertion
	//----------------------------------------------------------------------------------------------------
	private void CheckInspectorMember()
	{
		// Checks the three serialized references once, at Awake.
		Debugger.Assert( cam != null, "Inspector member cam is null" );
		Debugger.Assert( curtain != null, "Inspector member curtain is null" );
		Debugger.Assert( description != null, "Inspector member description is null" );
	}
}
