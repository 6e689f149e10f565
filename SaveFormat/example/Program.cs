/*
 * A command-line tool with two modes, chosen by argument count and first word. write builds a Root
 * holding an empty InstantSave and a GameData filled from the arguments, then DataBuilder
 * serializes it into the file. read deserializes a Root and prints each GameData field, using an
 * empty GameData when none came back. Any other input prints usage and exits with 2.
 */
using System;
using System.IO;
using System.Linq;

/// <summary>
/// Writes a save file from the command line, or reads one back and prints every field:
///   write FILE dataString dataInt difficulty maxDifficultyNumber difficulty_plusMode seedFactory key
///   read FILE
/// Arrays are given as comma-separated numbers ("" for none).
/// </summary>
public static class Program
{
	public static int Main( string[] args )
	{
		DataBuilder model = new DataBuilder();

		// args[0] is the mode, so write needs FILE plus seven field values after it.
		if( args.Length == 9 && args[0] == "write" )
		{
			Data.Root root = new Data.Root();
			root.instantSaveData = new Data.InstantSave();
			root.gameData = new Data.GameData();
			root.gameData.dataString = args[2];
			// A non-numeric value throws FormatException, which ends the program without the usage
			// message.
			root.gameData.dataInt = int.Parse( args[3] );
			root.gameData.difficulty = ToArray( args[4] );
			root.gameData.maxDifficultyNumber = int.Parse( args[5] );
			root.gameData.difficulty_plusMode = ToArray( args[6] );
			root.gameData.seedFactory = ToArray( args[7] );
			root.gameData.key = args[8];

			// File.Create overwrites an existing file.
			using( FileStream file = File.Create( args[1] ) )
			{
				model.Serialize( file, root );
			}
			return 0;
		}
		if( args.Length == 2 && args[0] == "read" )
		{
			Data.Root root;
			using( FileStream file = File.OpenRead( args[1] ) )
			{
				root = (Data.Root)model.Deserialize( file, null, typeof( Data.Root ) );
			}
			// Falling back to an empty GameData prints default values (empty text, 0) instead of
			// failing on a missing gameData.
			Data.GameData data = root.gameData ?? new Data.GameData();
			Console.WriteLine( "dataString: " + data.dataString );
			Console.WriteLine( "dataInt: " + data.dataInt );
			Console.WriteLine( "difficulty: " + ToText( data.difficulty ) );
			Console.WriteLine( "maxDifficultyNumber: " + data.maxDifficultyNumber );
			Console.WriteLine( "difficulty_plusMode: " + ToText( data.difficulty_plusMode ) );
			Console.WriteLine( "seedFactory: " + ToText( data.seedFactory ) );
			Console.WriteLine( "key: " + data.key );
			Console.WriteLine( "instantSaveData: " + ( root.instantSaveData != null ? "present" : "none" ) );
			return 0;
		}
		Console.Error.WriteLine( "usage: write FILE dataString dataInt difficulty maxDifficultyNumber difficulty_plusMode seedFactory key | read FILE" );
		return 2;
	}

	private static int[] ToArray( string text )
	{
		// RemoveEmptyEntries makes "" an empty array and "3,,5" the array [3, 5].
		return text.Split( ',', StringSplitOptions.RemoveEmptyEntries ).Select( int.Parse ).ToArray();
	}

	private static string ToText( int[] values )
	{
		// A null array and an empty one both print as nothing.
		return values == null ? "" : string.Join( ",", values );
	}
}
