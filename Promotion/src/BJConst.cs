public class BJConst
{
	/// <summary>
	/// The order is load-bearing: the tournament indexes its per-mode lists by it.
	/// </summary>
	public enum GAME_MODE
	{
		CLASSIC,
		BOMB,
		PLUS
	}

	/// <summary>
	/// In the order of WarningPopupHandler's messages.
	/// </summary>
	public enum WARNING_TYPE
	{
		END_GAME,
		QUIT_GAME
	}
}
