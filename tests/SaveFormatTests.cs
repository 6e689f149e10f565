/*
 * Tests the save format read and written by DataBuilder for Data.Root. One test runs the
 * command-line Program with "write" and then "read" and compares the printed fields. The others
 * serialize a Root into a memory stream and read it back, read into an existing Root, and read a
 * hand-built message. Together they check that every field survives a round trip, that held arrays
 * are extended rather than replaced, and that packed arrays and unknown fields can be read.
 */
using System;
using System.IO;
using Xunit;

public class SaveFormatTests
{
	/// <summary>
	/// When into is null, Deserialize builds a new Root. When it is given a Root, that object is
	/// filled and returned.
	/// </summary>
	private static Data.Root Read( byte[] bytes, Data.Root into = null )
	{
		return (Data.Root)new DataBuilder().Deserialize( new MemoryStream( bytes ), into, typeof( Data.Root ) );
	}

	[Fact]
	public void ExampleWritesAFileAndReadsEveryFieldBack()
	{
		string file = Path.GetTempFileName();
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut( output );
		try
		{
			// The arguments after the file name are, in order: dataString, dataInt, difficulty,
			// maxDifficultyNumber, difficulty_plusMode, seedFactory and key, as the read output
			// below lists them. A result of 0 means success.
			Assert.Equal( 0, Program.Main( new[] { "write", file, "hello", "42", "1,2,3", "7", "4,5", "9", "k" } ) );
			Assert.Equal( 0, Program.Main( new[] { "read", file } ) );
		}
		finally
		{
			// The console is restored in finally, so later tests print normally even if Main
			// throws.
			Console.SetOut( console );
		}
		// Lines end in "\n". instantSaveData prints as present even though write was given no
		// value for it.
		Assert.Equal( "dataString: hello\ndataInt: 42\ndifficulty: 1,2,3\nmaxDifficultyNumber: 7\ndifficulty_plusMode: 4,5\n"
			+ "seedFactory: 9\nkey: k\ninstantSaveData: present\n", output.ToString() );
	}

	[Fact]
	public void RootWithEveryFieldComesBackEqual()
	{
		// The values include a negative number, numbers of several digits and an array of more
		// than one element, so the round trip has to keep each of them exactly.
		Data.Root root = new Data.Root { instantSaveData = new Data.InstantSave(), gameData = new Data.GameData {
			dataString = "save", dataInt = -3, difficulty = new[] { 1, 300 }, maxDifficultyNumber = 9,
			difficulty_plusMode = new[] { 0, 2 }, seedFactory = new[] { 123456789 }, key = "secret" } };
		MemoryStream stream = new MemoryStream();
		new DataBuilder().Serialize( stream, root );

		Data.Root back = Read( stream.ToArray() );

		Data.GameData data = back.gameData;
		Assert.NotNull( back.instantSaveData );
		Assert.Equal( ( "save", -3, 9, "secret" ), ( data.dataString, data.dataInt, data.maxDifficultyNumber, data.key ) );
		Assert.Equal( new[] { 1, 300 }, data.difficulty );
		Assert.Equal( new[] { 0, 2 }, data.difficulty_plusMode );
		Assert.Equal( new[] { 123456789 }, data.seedFactory );
	}

	[Fact]
	public void ReadingIntoHeldArraysAppends()
	{
		Data.Root root = new Data.Root { gameData = new Data.GameData { difficulty = new[] { 1, 2 }, seedFactory = new[] { 5 } } };
		MemoryStream stream = new MemoryStream();
		// The held Root has difficulty {1, 2} and seedFactory {5}, while the stream carries {3}
		// and {6, 7}. Reading appends after the held items, giving {1, 2, 3} and {5, 6, 7}, and
		// returns the same Root instance.
		new DataBuilder().Serialize( stream, new Data.Root { gameData = new Data.GameData { difficulty = new[] { 3 }, seedFactory = new[] { 6, 7 } } } );

		Data.Root back = Read( stream.ToArray(), root );

		Assert.Same( root, back );
		Assert.Equal( new[] { 1, 2, 3 }, back.gameData.difficulty );
		Assert.Equal( new[] { 5, 6, 7 }, back.gameData.seedFactory );
	}

	[Fact]
	public void PackedArraysAndUnknownFieldsAreRead()
	{
		// gameData (field 1) holding: difficulty_plusMode packed {4, 150}, an unknown field 9
		// (varint 1), an unknown string field 50 ("x"), dataInt 7; then an unknown field 3 of Root.
		byte[] message = { 0x0A, 0x0D, 0x2A, 0x03, 0x04, 0x96, 0x01, 0x48, 0x01, 0x92, 0x03, 0x01, 0x78, 0x10, 0x07, 0x18, 0x05 };

		// The read must not fail on the unknown fields, whether they sit in GameData or in Root.
		Data.Root back = Read( message );

		Assert.Equal( new[] { 4, 150 }, back.gameData.difficulty_plusMode );
		Assert.Equal( 7, back.gameData.dataInt );
	}
}
