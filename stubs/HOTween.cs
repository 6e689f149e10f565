// Stand-in for the HOTween tween engine (not served by any registry): a small working replacement
// that moves a named field or property to its end value over the duration, on the engine's frame
// loop. Written from its callers; not HOTween's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	public enum EaseType { Linear, EaseOutQuad, EaseOutElastic }

	public class TweenParms
	{
		internal string property;
		internal object endValue;
		internal EaseType easeType = EaseType.EaseOutQuad;

		public TweenParms Prop( string propertyName, object endValue )
		{
			property = propertyName;
			this.endValue = endValue;
			return this;
		}
		public TweenParms Ease( EaseType easeType )
		{
			this.easeType = easeType;
			return this;
		}
	}

	public class SequenceParms
	{
		public SequenceParms IntId( int id ) { return this; }
	}

	public abstract class ABSTweenComponent
	{
		public bool isComplete { get; protected set; }

		/// <summary>
		/// Advances by the frame's time; true once complete.
		/// </summary>
		internal abstract bool Update( float deltaTime );

		public void Kill()
		{
			HOTween.playing.Remove( this );
			isComplete = true;
		}

		public IEnumerator WaitForCompletion()
		{
			while( !isComplete ) yield return null;
		}
	}

	public class Tweener : ABSTweenComponent
	{
		private readonly object target;
		private readonly float duration;
		private readonly TweenParms parms;
		private readonly PropertyInfo property;
		private readonly FieldInfo field;
		private object startValue;
		private float elapsed;

		internal Tweener( object target, float duration, TweenParms parms )
		{
			this.target = target;
			this.duration = duration;
			this.parms = parms;
			property = target.GetType().GetProperty( parms.property );
			field = property == null ? target.GetType().GetField( parms.property ) : null;
		}

		internal override bool Update( float deltaTime )
		{
			if( startValue == null ) startValue = property != null ? property.GetValue( target ) : field.GetValue( target );
			elapsed = Math.Min( duration, elapsed + deltaTime );
			float t = duration <= 0 ? 1 : Ease( parms.easeType, elapsed / duration );
			object value = Lerp( startValue, parms.endValue, elapsed >= duration ? 1 : t );
			if( property != null ) property.SetValue( target, value );
			else field.SetValue( target, value );
			isComplete = elapsed >= duration;
			return isComplete;
		}

		private static float Ease( EaseType easeType, float t )
		{
			switch( easeType )
			{
			case EaseType.EaseOutQuad:
				return -t * ( t - 2 );
			case EaseType.EaseOutElastic:
				return (float)( Math.Pow( 2, -10 * t ) * Math.Sin( ( t - 0.075 ) * 2 * Math.PI / 0.3 ) + 1 );
			default:
				return t;
			}
		}

		/// <summary>
		/// A rotation's end value may be a Quaternion or Euler angles.
		/// </summary>
		private static object Lerp( object from, object to, float t )
		{
			if( from is int ) return (int)Math.Round( (int)from + ( Convert.ToInt32( to ) - (int)from ) * t );
			if( from is float ) return (float)from + ( Convert.ToSingle( to ) - (float)from ) * t;
			if( from is Vector3 ) return Vector3.LerpUnclamped( (Vector3)from, (Vector3)to, t );
			Quaternion end = to is Vector3 ? Quaternion.Euler( (Vector3)to ) : (Quaternion)to;
			return Quaternion.LerpUnclamped( (Quaternion)from, end, t );
		}
	}

	public class Sequence : ABSTweenComponent
	{
		private readonly Queue<Tweener> tweens = new Queue<Tweener>();

		public Sequence( SequenceParms parms )
		{
		}

		/// <summary>
		/// The tween plays after the ones appended before it, when the sequence plays.
		/// </summary>
		public void Append( Tweener tweener )
		{
			HOTween.playing.Remove( tweener );
			tweens.Enqueue( tweener );
		}

		public void Play()
		{
			HOTween.playing.Add( this );
		}

		internal override bool Update( float deltaTime )
		{
			if( tweens.Count > 0 && tweens.Peek().Update( deltaTime ) ) tweens.Dequeue();
			isComplete = tweens.Count == 0;
			return isComplete;
		}
	}

	public static class HOTween
	{
		internal static readonly List<ABSTweenComponent> playing = new List<ABSTweenComponent>();

		static HOTween()
		{
			Engine.frame += () => {
				foreach( ABSTweenComponent tween in playing.ToArray() )
				{
					if( tween.Update( Time.deltaTime ) ) playing.Remove( tween );
				}
			};
		}

		/// <summary>
		/// Starts moving the target's named field or property to the end value.
		/// </summary>
		public static Tweener To( object target, float duration, TweenParms parms )
		{
			Tweener tweener = new Tweener( target, duration, parms );
			playing.Add( tweener );
			return tweener;
		}
	}
}
