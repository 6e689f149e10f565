using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One of last week's winners on the podium.
/// </summary>
public class WinnerOnPodium : MonoBehaviour
{
	public tk2dTextMesh nameLabel;
	public tk2dTextMesh scoreLabel;

	public void SetData( Dictionary<string, object> row )
	{
		nameLabel.text = Convert.ToString( row["name"] );
		nameLabel.Commit();
		scoreLabel.text = Convert.ToInt32( row["score"] ).ToString( "N0" );
		scoreLabel.Commit();
	}
}
