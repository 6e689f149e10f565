using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reuses objects made from prefabs of Resources. An object is in use while it is active;
/// an abandoned one is inactive and waits to be reused.
/// </summary>
public static class BMPool
{
	private static List<GameObject> items = new List<GameObject>();

	public static T GetItem<T>( string name, Transform parent ) where T : Component
	{
		items.RemoveAll( item => item == null );

		GameObject go = items.Find( item => item.name == name && !item.activeSelf );
		if( go == null )
		{
			go = Object.Instantiate( Resources.Load<GameObject>( name ) );
			items.Add( go );
		}

		go.transform.SetParent( parent );
		go.SetActive( true );
		return go.GetComponent<T>();
	}

	public static List<GameObject> GetUsingItems( string name )
	{
		return items.FindAll( item => item != null && item.activeSelf && item.name == name );
	}

	/// <summary>
	/// The objects in use that have a T, under that parent; a null parent means anywhere.
	/// </summary>
	public static List<GameObject> GetUsingItems<T>( Transform parent ) where T : Component
	{
		return items.FindAll( item => item != null && item.activeSelf && item.GetComponent<T>() != null
			&& ( parent == null || item.transform.parent == parent ) );
	}

	public static void Abandon( GameObject go )
	{
		go.SetActive( false );
	}
}
