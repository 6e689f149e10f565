using UnityEngine;
using Holoville.HOTween;

namespace BMCommon
{
	public static class BMTool
	{
		public static void ConvertToNonTransparent( Texture2D texture )
		{
			Color32[] pixels = texture.GetPixels32();
			for( int i = 0; i < pixels.Length; ++i )
			{
				pixels[i].a = 255;
			}
			texture.SetPixels32( pixels );
			texture.Apply();
		}

		/// <summary>
		/// For an orthographic camera: 2 x orthographicSize world units span Screen.height pixels.
		/// </summary>
		public static float ConvertPixelToWorldLength( Camera cam, float pixel )
		{
			return pixel * 2f * cam.orthographicSize / Screen.height;
		}

		public static float ConvertMillimeterToWorldLength( Camera cam, float millimeter )
		{
			return ConvertPixelToWorldLength( cam, millimeter / 25.4f * Screen.dpi );
		}

		/// <summary>
		/// Shakes the object along the direction and back to where it was.
		/// </summary>
		public static void Shake( this GameObject go, float duration, Vector3 direction )
		{
			Vector3 origin = go.transform.localPosition;

			Sequence seq = new Sequence( new SequenceParms() );
			seq.Append( HOTween.To( go.transform, duration * 0.2f, new TweenParms().Prop( "localPosition", origin + direction * 0.2f ) ) );
			seq.Append( HOTween.To( go.transform, duration * 0.8f, new TweenParms().Prop( "localPosition", origin ).Ease( EaseType.EaseOutElastic ) ) );
			seq.Play();
		}
	}
}
