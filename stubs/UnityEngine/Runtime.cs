// Stand-in for the Unity engine's runtime services: log, clock, levels, device, saved preferences,
// resources, web requests, and the rendering components (the renderer leaves pixels blank and
// bounds empty). Written from its callers; not Unity's code.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
	[AttributeUsage( AttributeTargets.Field )]
	public sealed class SerializeField : Attribute
	{
	}

	public static class Debug
	{
		public static void Log( object message ) { Console.WriteLine( message ); }
		public static void LogWarning( object message ) { Console.WriteLine( "Warning: " + message ); }
		public static void LogError( object message ) { Console.WriteLine( "Error: " + message ); }
	}

	public static class Time
	{
		public static float time { get { return Engine.frameCount * Engine.FRAME_TIME; } }
		public static float deltaTime { get { return Engine.FRAME_TIME; } }
		public static float realtimeSinceStartup { get { return (float)( DateTime.Now - Process.GetCurrentProcess().StartTime ).TotalSeconds; } }
	}

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		/// <summary>
		/// The levels of this build, by name: each builds its objects.
		/// </summary>
		public static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();

		public static string loadedLevelName { get; private set; }

		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		/// <summary>
		/// Destroys the objects of the current level and builds the named one.
		/// </summary>
		public static void LoadLevel( string name )
		{
			Console.WriteLine( "[level] " + name );
			foreach( GameObject go in Engine.objects.ToList() ) Object.Destroy( go );
			loadedLevelName = name;
			if( levels.ContainsKey( name ) ) levels[name]();
		}
	}

	public static class Handheld
	{
		public static void StartActivityIndicator() { Console.WriteLine( "[device] activity indicator on" ); }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// This machine's id: the contents of /etc/machine-id, else the machine's name.
		/// </summary>
		public static string deviceUniqueIdentifier
		{
			get { return File.Exists( "/etc/machine-id" ) ? File.ReadAllText( "/etc/machine-id" ).Trim() : Environment.MachineName; }
		}
	}

	public static class Screen
	{
		public static int width = 640;
		public static int height = 960;
		public static float dpi = 326;
	}

	/// <summary>
	/// Kept in the file that PLAYERPREFS names (PlayerPrefs.txt in the working folder when unset),
	/// a line a key: key, a tab, the value.
	/// </summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> values;

		private static string Path { get { return Environment.GetEnvironmentVariable( "PLAYERPREFS" ) ?? "PlayerPrefs.txt"; } }

		private static Dictionary<string, string> Values
		{
			get
			{
				if( values == null )
				{
					values = File.Exists( Path ) ? File.ReadAllLines( Path ).Select( line => line.Split( '\t', 2 ) )
						.Where( pair => pair.Length == 2 ).ToDictionary( pair => pair[0], pair => pair[1] ) : new Dictionary<string, string>();
				}
				return values;
			}
		}

		public static bool HasKey( string key ) { return Values.ContainsKey( key ); }
		public static int GetInt( string key, int defaultValue = 0 )
		{
			int value;
			return HasKey( key ) && int.TryParse( Values[key], NumberStyles.Integer, CultureInfo.InvariantCulture, out value ) ? value : defaultValue;
		}
		public static void SetInt( string key, int value ) { Values[key] = value.ToString( CultureInfo.InvariantCulture ); }
		public static string GetString( string key, string defaultValue = "" ) { return HasKey( key ) ? Values[key] : defaultValue; }
		public static void SetString( string key, string value ) { Values[key] = value; }
		public static void DeleteAll() { Values.Clear(); }
		public static void Save() { File.WriteAllLines( Path, Values.Select( pair => pair.Key + "\t" + pair.Value ) ); }
	}

	public static class Resources
	{
		private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>
		/// Makes the object a loadable asset (a prefab): it leaves the scene.
		/// </summary>
		public static void Add( string path, GameObject prefab )
		{
			Leave( prefab.transform );
			assets[path] = prefab;
		}
		private static void Leave( Transform transform )
		{
			Engine.objects.Remove( transform.gameObject );
			foreach( Transform child in transform ) Leave( child );
		}
		public static T Load<T>( string path ) where T : Object { return assets[path] as T; }
	}

	/// <summary>
	/// A web request that reads file:// and http(s):// addresses; error is set when that fails.
	/// </summary>
	public class WWW
	{
		private static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds( 15 ) };

		public string text { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }

		public WWW( string url )
		{
			try
			{
				Uri uri = new Uri( url );
				text = uri.IsFile ? File.ReadAllText( uri.LocalPath ) : http.GetStringAsync( uri ).GetAwaiter().GetResult();
			}
			catch( Exception e )
			{
				error = e.Message;
			}
		}
	}

	public class Texture
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		private Color32[] pixels;

		public Texture2D( int width, int height )
		{
			this.width = width;
			this.height = height;
			pixels = new Color32[width * height];
		}
		public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }
		public void SetPixels32( Color32[] colors ) { pixels = (Color32[])colors.Clone(); }
		public void Apply() { }
	}

	public class Material
	{
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
		public Bounds bounds { get { return new Bounds(); } }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 1;
		public int cullingMask = -1;

		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(); } }

		public void Render() { }
	}

	public class TextMesh : Component
	{
		public string text;
		public Color color = Color.white;
	}

	public class Animation : Behaviour
	{
		public bool Play( string animation ) { return true; }
	}
}
