namespace Data
{
	/// <summary>
	/// The saved progress. DataBuilder writes and reads every field.
	/// </summary>
	public class GameData
	{
		public string dataString;
		public int dataInt;
		public int[] difficulty;
		public int maxDifficultyNumber;
		public int[] difficulty_plusMode;
		public int[] seedFactory;
		public string key;
	}

	/// <summary>
	/// The save of a game in progress; it holds no fields yet.
	/// </summary>
	public class InstantSave
	{
	}

	public class Root
	{
		public GameData gameData;
		public InstantSave instantSaveData;
	}
}
