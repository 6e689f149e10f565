// Plays the Unity engine's part: starts the loading scene as the game does, then takes typed
// commands, one a line (README: "The host"). Not Unity's code.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Host
{
	/// <summary>
	/// Each stdin line is one command. An exception is printed and the loop goes on to the next
	/// line. End of input stops the loop and saves PlayerPrefs, so values the popups stored
	/// persist.
	/// </summary>
	public static int Main( string[] args )
	{
		Start( args );
		string line;
		while( ( line = Console.ReadLine() ) != null )
		{
			try
			{
				Execute( line );
			}
			catch( Exception e )
			{
				Console.WriteLine( "Exception: " + e.Message );
			}
		}
		PlayerPrefs.Save();
		return 0;
	}

	/// <summary>
	/// Makes the loading scene and runs its first frame: --screen WxH gives the camera's screen
	/// extents in world units, --picture WxH the loading picture's size in pixels.
	/// </summary>
	public static EmptyScene Start( string[] args )
	{
		Engine.Reset();
		Application.levels["Play"] = PlayScene.Build;

		// The defaults apply when the option is absent or is the last argument.
		float[] screen = Size( args, "--screen", 6.4f, 9.6f );
		float[] picture = Size( args, "--picture", 640, 1136 );

		GameObject camera = new GameObject( "Main Camera" );
		camera.AddComponent<Camera>();
		tk2dCamera extents = camera.AddComponent<tk2dCamera>();
		// Centres the extents on the origin: a width of 6.4 spans x from -3.2 to 3.2.
		extents.ScreenExtents = new Rect( -screen[0] / 2, -screen[1] / 2, screen[0], screen[1] );

		GameObject loading = new GameObject( "Loading" );
		loading.AddComponent<Renderer>().sharedMaterial = new Material { mainTexture = new Texture { width = (int)picture[0], height = (int)picture[1] } };
		EmptyScene scene = loading.AddComponent<EmptyScene>();
		scene.cam = extents;

		Engine.Run( 0 );
		Console.WriteLine( "[loading] picture scale " + loading.transform.localScale );
		return scene;
	}

	/// <summary>
	/// open NAME [PARAM...] | tap MESSAGE [CHILD|NUMBER] | back | type TEXT | wait SECONDS | show
	/// </summary>
	public static void Execute( string line )
	{
		string[] words = line.Split( ' ', StringSplitOptions.RemoveEmptyEntries );
		if( words.Length == 0 ) return;

		// TopPopup also drops popups that were hidden some other way, so a popup closed by a tap
		// no longer counts. Only open and wait work with no popup open.
		GameObject top = Scene.TopPopup;
		if( top == null && words[0] != "open" && words[0] != "wait" )
		{
			Console.WriteLine( "(no popup)" );
			return;
		}
		switch( words[0] )
		{
		case "open":
			// Param converts the words after the name according to the popup. A missing name
			// throws an index exception, which Main prints.
			Scene.ShowPopup( words[1], Param( words[1], words.Skip( 2 ).ToArray() ) );
			break;
		case "tap":
			int cell;
			// A numeric third word is passed as an int, such as a cell index. Any other third word
			// names a descendant, and its tk2dUIItem is passed. With only two words the argument
			// is null.
			object argument = words.Length < 3 ? null : int.TryParse( words[2], out cell ) ? (object)cell : Find( top.transform, words[2] ).GetComponent<tk2dUIItem>();
			top.BroadcastMessage( words[1], argument );
			break;
		case "back":
			// In the popups here, OnEscape closes the popup with a null result.
			top.SendMessage( "OnEscape" );
			break;
		case "type":
			// Sets the first text input found depth-first from the popup. Substring(4) removes
			// only "type" from the trimmed line, so spaces inside the text survive: "type  Top
			// Ten " gives "Top  Ten".
			Descendants( top.transform ).Select( t => t.GetComponent<tk2dUITextInput>() ).First( input => input != null ).Text = line.Trim().Substring( 4 ).Trim();
			break;
		case "wait":
			// The invariant culture makes "0.5" parse the same in every locale.
			Engine.Run( float.Parse( words[1], CultureInfo.InvariantCulture ) );
			break;
		case "show":
			Show( top.transform, 0 );
			break;
		default:
			Console.WriteLine( "unknown command: " + words[0] );
			break;
		}
	}

	private static object Param( string popup, string[] words )
	{
		switch( popup )
		{
		case "ResultAPopup":
			// Each word is tried as an int, then a bool, then an ENDGAME_TYPE, so "120 true BOMB"
			// becomes {120, true, BOMB}.
			return words.Select( Value ).ToArray();
		case "ConfirmPopup":
			return words.Cast<object>().ToArray();
		case "UnlockModePopup":
			return Enum.Parse<BJConst.GAME_MODE>( words[0] );
		case "WarningPopup":
			return Enum.Parse<BJConst.WARNING_TYPE>( words[0] );
		default:
			// Any other popup gets the first word, or null when no word follows the name.
			return words.FirstOrDefault();
		}
	}

	private static object Value( string word )
	{
		int number;
		bool flag;
		if( int.TryParse( word, out number ) ) return number;
		if( bool.TryParse( word, out flag ) ) return flag;
		// A word that is none of these throws ArgumentException, which Main reports.
		return Enum.Parse<BlockJam.ENDGAME_TYPE>( word );
	}

	private static Transform Find( Transform root, string name )
	{
		return Descendants( root ).First( t => t.name == name );
	}

	private static System.Collections.Generic.IEnumerable<Transform> Descendants( Transform root )
	{
		// Pre-order: the root comes first, then each child's subtree in child order.
		return new[] { root }.Concat( root.Cast<Transform>().SelectMany( Descendants ) );
	}

	/// <summary>
	/// Prints the active objects under the popup, with their texts and states.
	/// </summary>
	private static void Show( Transform t, int depth )
	{
		// Because activeSelf is checked at each level, an inactive object hides its whole subtree,
		// such as an item page switched off by StoreItemInfoPopupHandler.
		if( !t.gameObject.activeSelf ) return;

		string line = new string( ' ', depth * 2 ) + t.name;
		TextMesh mesh = t.GetComponent<TextMesh>();
		tk2dTextMesh text = t.GetComponent<tk2dTextMesh>();
		tk2dUITextInput input = t.GetComponent<tk2dUITextInput>();
		tk2dUIToggleButton toggle = t.GetComponent<tk2dUIToggleButton>();
		tk2dUIScrollableArea area = t.GetComponent<tk2dUIScrollableArea>();
		if( mesh != null ) line += " \"" + mesh.text + "\"";
		if( text != null ) line += " \"" + text.text + "\"";
		if( input != null ) line += " [" + input.Text + "]";
		if( toggle != null ) line += toggle.IsOn ? " (on)" : " (off)";
		if( area != null ) line += " (length " + area.ContentLength.ToString( "0.##" ) + ")";
		// Escaping newlines keeps each object on a single output line.
		Console.WriteLine( line.Replace( "\n", "\\n" ) );

		foreach( Transform child in t ) Show( child, depth + 1 );
	}

	private static float[] Size( string[] args, string option, float width, float height )
	{
		int i = Array.IndexOf( args, option );
		// The value is split on 'x', so "--screen 8x12" gives [8, 12].
		if( i < 0 || i + 1 >= args.Length ) return new[] { width, height };
		return args[i + 1].Split( 'x' ).Select( v => float.Parse( v, CultureInfo.InvariantCulture ) ).ToArray();
	}
}
