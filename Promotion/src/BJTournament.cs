using UnityEngine;
using System;

/// <summary>
/// The weekly tournament server. Its address is the setting TOURNAMENT_URL (an environment
/// variable). A week runs from Monday 00:00 to the next Monday 00:00.
/// </summary>
public static class BJTournament
{
	public static WWW GetWWW()
	{
		return new WWW( Environment.GetEnvironmentVariable( "TOURNAMENT_URL" ) );
	}

	public static DateTime GetBaseDateOfWeek( DateTime date )
	{
		int daysSinceMonday = ( (int)date.DayOfWeek + 6 ) % 7;
		return date.Date.AddDays( -daysSinceMonday );
	}

	public static DateTime GetEndDateOfWeek( DateTime date )
	{
		return GetBaseDateOfWeek( date ).AddDays( 7 );
	}
}
