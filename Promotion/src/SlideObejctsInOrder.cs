using UnityEngine;
using System.Collections;

/// <summary>
/// Shows its child objects: all one after another, or one of them.
/// </summary>
public class SlideObejctsInOrder : MonoBehaviour
{
	private const float INTERVAL_SEC = 0.3f;

	public void In()
	{
		StopCoroutine( "coIn" );
		Show( -1 );
		StartCoroutine( "coIn" );
	}

	/// <summary>
	/// Shows only the child of that index.
	/// </summary>
	public void In( int index )
	{
		StopCoroutine( "coIn" );
		Show( index );
	}

	private void Show( int index )
	{
		for( int i = 0; i < transform.childCount; ++i )
		{
			transform.GetChild( i ).gameObject.SetActive( i == index );
		}
	}

	private IEnumerator coIn()
	{
		for( int i = 0; i < transform.childCount; ++i )
		{
			transform.GetChild( i ).gameObject.SetActive( true );
			yield return new WaitForSeconds( INTERVAL_SEC );
		}
	}
}
