public static class BJHelper
{
	/// <summary>
	/// The mode being played.
	/// </summary>
	public static BJConst.GAME_MODE CurrentMode = BJConst.GAME_MODE.CLASSIC;
}
