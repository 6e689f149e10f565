using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

/// <summary>
/// Each test starts the host as the game starts, on fresh PlayerPrefs, and reads what it prints.
/// </summary>
public abstract class GameTest : IDisposable
{
	private readonly TextWriter console = Console.Out;
	private readonly StringWriter output = new StringWriter();

	protected GameTest( params string[] args )
	{
		Environment.SetEnvironmentVariable( "PLAYERPREFS", Path.Combine( Path.GetTempPath(), "PlayerPrefs.test.txt" ) );
		Console.SetOut( output );
		PlayerPrefs.DeleteAll();
		PriveLio.Store.UncleBill.purchases.Clear();
		Scene.Unlock();
		Start = Host.Start( args );
	}

	protected EmptyScene Start { get; }

	protected string Output { get { return output.ToString(); } }

	protected void Run( params string[] lines )
	{
		foreach( string line in lines ) Host.Execute( line );
	}

	/// <summary>
	/// The object of that name (the first, depth first) under the top popup.
	/// </summary>
	protected GameObject Child( string name )
	{
		return Find( Scene.TopPopup.transform, name ).gameObject;
	}

	private static Transform Find( Transform root, string name )
	{
		if( root.name == name ) return root;
		return root.Cast<Transform>().Select( child => Find( child, name ) ).FirstOrDefault( found => found != null );
	}

	protected int Count( string text )
	{
		return Output.Split( text ).Length - 1;
	}

	public void Dispose()
	{
		Console.SetOut( console );
	}
}
