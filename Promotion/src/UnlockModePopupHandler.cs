/*
 * Shows the unlock-mode popup. Opening plays confetti and activates the picture in modes that
 * matches the game mode passed in, and the close button or escape closes the popup. param must
 * hold a BJConst.GAME_MODE, because OnEnterPopup casts it directly.
 */
using UnityEngine;
using System;
using PriveLio.Diagnostics;

public class UnlockModePopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase 
{
	//----------------------------------------------------------------------------------------------------
	// Inspector Memeber
	//----------------------------------------------------------------------------------------------------
	[SerializeField] private Camera cam;
	[SerializeField] private GameObject curtain;

	/// <summary>
	/// Indexed by the integer value of BJConst.GAME_MODE, which UpdateUI compares with each
	/// position.
	/// </summary>
	public GameObject[] modes;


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

	public void OnEnterPopup( object param ) 
	{
		BMSoundHelper.Play( "confetti" );
		BJConst.GAME_MODE mode = (BJConst.GAME_MODE)param;
		UpdateUI( mode );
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
		// The close button passes CANCEL as the result, while OnEscape closes without a result
		// argument.
		Scene.ClosePopup( "UnlockModePopup", "CANCEL" );
	}


	//----------------------------------------------------------------------------------------------------
	// Esacpe Action
	//----------------------------------------------------------------------------------------------------
	private void OnEscape()
	{
		Scene.ClosePopup( "UnlockModePopup" );
	}
	

	//----------------------------------------------------------------------------------------------------
	// Helper Methods
	//----------------------------------------------------------------------------------------------------
	private void UpdateUI( BJConst.GAME_MODE _mode )
	{
		// Shows only modes[mode], the picture of that mode.
		for( int i=0; i<modes.Length; ++i )
		{
			// A mode whose integer value lies outside 0 to modes.Length - 1 matches no position,
			// so every picture is hidden.
			modes[i].SetActive( ( i == (int)_mode ? true : false ));
		}
	}

	
	//----------------------------------------------------------------------------------------------------
	// Assertion
	//----------------------------------------------------------------------------------------------------
	private void CheckInspectorMember()
	{
		// Runs from Awake and checks that modes exists, not its length.
		Debugger.Assert( cam != null, "Inspector member cam is null" );
		Debugger.Assert( curtain != null, "Inspector member curtain is null" );

		Debugger.Assert( modes != null, "Inspector member modes is null" );
	}
}
