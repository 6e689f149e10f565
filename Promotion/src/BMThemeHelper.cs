using UnityEngine;

public static class BMThemeHelper
{
	private const string THEME_NAME_KEY = "THEME_NAME";

	/// <summary>
	/// The chosen theme, kept in PlayerPrefs.
	/// </summary>
	public static string ThemeName
	{
		get { return PlayerPrefs.GetString( THEME_NAME_KEY ); }
		set { PlayerPrefs.SetString( THEME_NAME_KEY, value ); }
	}
}
