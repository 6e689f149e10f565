using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The popup system. A popup is an object of the loaded scene, inactive until it is shown, found
/// by its name; open popups stack, the last shown on top.
/// </summary>
public static class Scene
{
	private static List<KeyValuePair<GameObject, Callback<object>>> popups = new List<KeyValuePair<GameObject, Callback<object>>>();

	public static bool IsLocked { get; private set; }

	/// <summary>
	/// The popup shown last and still open, or null.
	/// </summary>
	public static GameObject TopPopup
	{
		get
		{
			popups.RemoveAll( popup => !popup.Key.activeSelf );
			return popups.Count > 0 ? popups[popups.Count - 1].Key : null;
		}
	}

	public static void ShowPopup( string name, object param = null, Callback<object> onClosed = null )
	{
		GameObject go = FindPopup( name );
		popups.RemoveAll( popup => popup.Key == go || !popup.Key.activeSelf );

		go.SetActive( true );
		popups.Add( new KeyValuePair<GameObject, Callback<object>>( go, onClosed ) );
		go.GetComponent<IPopupWnd>().OnEnterPopup( param );
	}

	/// <summary>
	/// Leaves and hides the open popup of that name, then hands the result to its callback.
	/// </summary>
	public static void ClosePopup( string name, object result = null )
	{
		int index = popups.FindLastIndex( popup => popup.Key.name == name && popup.Key.activeSelf );
		if( index < 0 ) return;

		KeyValuePair<GameObject, Callback<object>> closed = popups[index];
		popups.RemoveAt( index );

		closed.Key.GetComponent<IPopupWnd>().OnLeavePopup();
		closed.Key.SetActive( false );
		Debug.Log( string.Format( "ClosePopup {0} : {1}", name, result ?? "null" ) );

		if( closed.Value != null ) closed.Value( result );
	}

	public static void Lock( string message = null )
	{
		IsLocked = true;
	}

	public static void Unlock()
	{
		IsLocked = false;
	}

	public static void ChangeTo( string sceneName, object param )
	{
		Application.LoadLevel( sceneName );
	}

	/// <summary>
	/// Sends the message to every live object that has a T.
	/// </summary>
	public static void SendMessage<T>( string method, object value, SendMessageOptions options ) where T : Component
	{
		foreach( T receiver in Object.FindObjectsOfType<T>() )
		{
			receiver.SendMessage( method, value, options );
		}
	}

	public static Bounds GetBound( GameObject go )
	{
		return go.GetComponent<Renderer>().bounds;
	}

	/// <summary>
	/// The camera whose culling mask holds the object's layer, or null.
	/// </summary>
	public static Camera FindCameraForObject( GameObject go )
	{
		foreach( Camera cam in Object.FindObjectsOfType<Camera>() )
		{
			if( ( cam.cullingMask & ( 1 << go.layer ) ) != 0 ) return cam;
		}
		return null;
	}

	private static GameObject FindPopup( string name )
	{
		foreach( MonoBehaviour handler in Object.FindObjectsOfType<MonoBehaviour>( true ) )
		{
			if( handler is IPopupWnd && handler.gameObject.name == name ) return handler.gameObject;
		}
		return null;
	}
}
