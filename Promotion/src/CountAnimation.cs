using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Counts the number shown on its label up or down to a value.
/// </summary>
public class CountAnimation : MonoBehaviour
{
	private int count;
	private Tweener tweener;

	/// <summary>
	/// The number shown, with thousands separators.
	/// </summary>
	public int Count
	{
		get { return count; }
		set
		{
			count = value;
			GetComponent<TextMesh>().text = value.ToString( "N0" );
		}
	}

	/// <summary>
	/// Stops counting and shows 0.
	/// </summary>
	public void Reset()
	{
		Stop();
		Count = 0;
	}

	/// <summary>
	/// Counts from the number shown to value over duration; fromZero starts the count at 0.
	/// </summary>
	public Tweener Do( int value, float duration = 0, bool fromZero = false )
	{
		Stop();
		if( fromZero ) Count = 0;
		if( duration <= 0 ) Count = value;

		tweener = HOTween.To( this, duration, new TweenParms().Prop( "Count", value ).Ease( EaseType.Linear ) );
		return tweener;
	}

	private void Stop()
	{
		if( tweener != null ) tweener.Kill();
	}
}
