using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A line of the weekly ranking: rank, name and score of a row from the tournament server.
/// </summary>
public class UserRankingCard : MonoBehaviour
{
	/// <summary>
	/// The pooled prefab's name in Resources.
	/// </summary>
	public const string CARD_NAME = "UserRankingCard";

	public tk2dTextMesh rankLabel;
	public tk2dTextMesh nameLabel;
	public tk2dTextMesh scoreLabel;
	public GameObject medalParticle;

	private int rank;

	public void SetData( Dictionary<string, object> row )
	{
		rank = Convert.ToInt32( row["rank"] );
		SetLabel( rankLabel, rank.ToString( "N0" ) );
		SetLabel( nameLabel, Convert.ToString( row["name"] ) );
		SetLabel( scoreLabel, Convert.ToInt32( row["score"] ).ToString( "N0" ) );
	}

	public void SetDataForMyCard( Dictionary<string, object> row )
	{
		SetData( row );
	}

	public void SetYellowTextColor()
	{
		foreach( tk2dTextMesh label in new tk2dTextMesh[] { rankLabel, nameLabel, scoreLabel } )
		{
			label.color = Color.yellow;
			label.Commit();
		}
	}

	/// <summary>
	/// Ranks 1 to 3 play the medal effect.
	/// </summary>
	public void PlayMedalParticle()
	{
		medalParticle.SetActive( rank >= 1 && rank <= 3 );
	}

	private static void SetLabel( tk2dTextMesh label, string text )
	{
		label.text = text;
		label.Commit();
	}
}
