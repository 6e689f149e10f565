using UnityEngine;

/// <summary>
/// The mascot's face on the tournament's connecting and failure views.
/// </summary>
public class TMFace : MonoBehaviour
{
	public void AnimateConnecting()
	{
		GetComponent<Animation>().Play( "Connecting" );
	}

	public void AnimateSplitGeh()
	{
		GetComponent<Animation>().Play( "SplitGeh" );
	}
}
