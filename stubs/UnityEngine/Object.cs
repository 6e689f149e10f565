// Stand-in for the Unity engine's object model: objects, components, activation, messages and
// coroutines, as far as the game's scripts use them. Written from its callers; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		/// <summary>
		/// The id is a hash of the reference and two objects may share it, whereas Unity gives each
		/// object its own instance id.
		/// </summary>
		public int GetInstanceID() { return RuntimeHelpers.GetHashCode( this ); }

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==( Object a, Object b )
		{
			bool deadA = a is null || a.destroyed, deadB = b is null || b.destroyed;
			return deadA || deadB ? deadA && deadB : ReferenceEquals( a, b );
		}
		public static bool operator !=( Object a, Object b ) { return !( a == b ); }

		/// <summary>
		/// Copies the object's whole tree; references inside the tree point at the copies.
		/// </summary>
		public static T Instantiate<T>( T original ) where T : Object
		{
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject root = original as GameObject ?? ( (Component)(Object)original ).gameObject;
			// The copied root keeps the original's name here; Unity appends (Clone) to it.
			GameObject copy = root.CloneTree( copies, null );
			foreach( Component component in copies.Values.OfType<Component>() )
			{
				component.Remap( copies );
			}
			Engine.Awaken( copy );
			return (T)copies[original];
		}

		public static void Destroy( Object obj )
		{
			GameObject go = obj as GameObject;
			// Here only a GameObject is destroyed, at once, and a component passed in is ignored.
			// Unity removes a component too and defers destruction to the end of the frame.
			if( go == null ) return;
			go.SetActive( false );
			foreach( Transform child in go.transform ) Destroy( child.gameObject );
			go.destroyed = true;
			Engine.objects.Remove( go );
		}

		public static T[] FindObjectsOfType<T>( bool includeInactive = false )
		{
			return Engine.objects.Where( go => includeInactive || go.activeInHierarchy )
				.SelectMany( go => go.components.OfType<T>() ).ToArray();
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();

		public Transform transform { get; private set; }
		public bool activeSelf { get; private set; }
		public int layer;

		public bool activeInHierarchy
		{
			get { return activeSelf && ( transform.parent == null || transform.parent.gameObject.activeInHierarchy ); }
		}
		public GameObject gameObject { get { return this; } }

		public GameObject( string name = "New Game Object" ) : this( name, true )
		{
			transform = AddComponent<Transform>();
		}
		private GameObject( string name, bool active )
		{
			this.name = name;
			activeSelf = active;
			Engine.objects.Add( this );
		}

		public T AddComponent<T>() where T : Component, new()
		{
			// Awake is not called here; it waits for the next frame or activation. Unity calls
			// Awake during AddComponent on an active object.
			T component = new T();
			component.gameObject = this;
			components.Add( component );
			return component;
		}
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		/// <summary>
		/// Activating runs Awake on what becomes active for the first time; deactivating stops
		/// the coroutines of what becomes inactive.
		/// </summary>
		public void SetActive( bool value )
		{
			activeSelf = value;
			if( value ) Engine.Awaken( this );
			else Engine.StopInactive();
		}

		public static GameObject Find( string path )
		{
			string[] parts = path.Split( new[] { '/' }, 2 );
			foreach( GameObject root in Engine.objects.Where( go => go.transform.parent == null && go.name == parts[0] ).ToList() )
			{
				Transform found = parts.Length == 1 ? root.transform : root.transform.Find( parts[1] );
				if( found != null && found.gameObject.activeInHierarchy ) return found.gameObject;
			}
			return null;
		}

		/// <summary>
		/// Calls the named method, private ones too, on every component of the object.
		/// </summary>
		public void SendMessage( string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver )
		{
			if( !Deliver( methodName, value ) && options == SendMessageOptions.RequireReceiver )
			{
				Debug.LogError( string.Format( "SendMessage {0} has no receiver!", methodName ) );
			}
		}
		/// <summary>
		/// SendMessage to the object and each of its active children.
		/// </summary>
		public void BroadcastMessage( string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver )
		{
			bool received = false;
			foreach( GameObject go in ActiveTree() ) received |= go.Deliver( methodName, value );
			if( !received && options == SendMessageOptions.RequireReceiver )
			{
				Debug.LogError( string.Format( "BroadcastMessage {0} has no receiver!", methodName ) );
			}
		}

		internal IEnumerable<GameObject> ActiveTree()
		{
			if( !activeSelf ) return Enumerable.Empty<GameObject>();
			return new[] { this }.Concat( transform.children.ToList().SelectMany( child => child.gameObject.ActiveTree() ) );
		}

		private bool Deliver( string methodName, object value )
		{
			bool received = false;
			foreach( Component component in components.ToList() )
			{
				received |= Engine.Call( component, methodName, value );
			}
			return received;
		}

		internal GameObject CloneTree( Dictionary<Object, Object> copies, Transform parent )
		{
			GameObject copy = new GameObject( name, activeSelf );
			copy.layer = layer;
			copies[this] = copy;
			foreach( Component component in components )
			{
				Component clone = component.Clone( copy );
				copies[component] = clone;
				copy.components.Add( clone );
			}
			copy.transform = (Transform)copies[transform];
			copy.transform.Detach();
			copy.transform.parent = parent;
			foreach( Transform child in transform.children ) child.gameObject.CloneTree( copies, copy.transform );
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		public void SendMessage( string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver )
		{
			gameObject.SendMessage( methodName, value, options );
		}

		internal Component Clone( GameObject owner )
		{
			Component clone = (Component)MemberwiseClone();
			clone.gameObject = owner;
			return clone;
		}

		/// <summary>
		/// Points the fields that refer to objects of the copied tree at their copies.
		/// </summary>
		internal void Remap( Dictionary<Object, Object> copies )
		{
			for( Type type = GetType(); type != typeof( Component ); type = type.BaseType )
			{
				foreach( FieldInfo field in type.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) )
				{
					object value = field.GetValue( this );
					if( value is Object obj && copies.TryGetValue( obj, out Object copy ) )
					{
						field.SetValue( this, copy );
					}
					else if( value is Object[] array && field.FieldType.IsArray )
					{
						Array mapped = Array.CreateInstance( field.FieldType.GetElementType(), array.Length );
						for( int i = 0; i < array.Length; i++ )
						{
							mapped.SetValue( array[i] != null && copies.TryGetValue( array[i], out Object item ) ? item : array[i], i );
						}
						field.SetValue( this, mapped );
					}
				}
			}
		}
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine( IEnumerator routine ) { return Engine.Start( this, null, routine ); }
		public Coroutine StartCoroutine( string methodName, object value = null )
		{
			MethodInfo method = Engine.FindMethod( GetType(), methodName, value );
			object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
			return Engine.Start( this, methodName, (IEnumerator)method.Invoke( this, args ) );
		}
		public void StopCoroutine( string methodName )
		{
			foreach( Coroutine routine in Engine.coroutines.Where( c => c.owner == this && c.name == methodName ) ) routine.done = true;
		}

		public static void print( object message ) { Debug.Log( message ); }
	}

	public class Transform : Component, IEnumerable
	{
		private Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent( value ); }
		}
		public void SetParent( Transform value )
		{
			if( parentTransform != null ) parentTransform.children.Remove( this );
			parentTransform = value;
			if( value != null ) value.children.Add( this );
		}

		internal void Detach()
		{
			parentTransform = null;
			children = new List<Transform>();
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild( int index ) { return children[index]; }

		/// <summary>
		/// Finds a descendant by its path of names ("a/b"), inactive ones too.
		/// </summary>
		public Transform Find( string path )
		{
			Transform found = this;
			foreach( string part in path.Split( '/' ) )
			{
				found = found.children.FirstOrDefault( child => child.name == part );
				if( found == null ) return null;
			}
			return found;
		}

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator body;
		internal bool done;
		private Func<bool> ready = () => true;

		/// <summary>
		/// Runs the body up to its next yield once what it waits for is there.
		/// </summary>
		internal void Step()
		{
			if( done || !ready() ) return;
			if( !body.MoveNext() )
			{
				done = true;
				return;
			}
			object wait = body.Current;
			float since = Time.time;
			if( wait is WaitForSeconds seconds ) ready = () => Time.time - since >= seconds.seconds - 1e-4f;
			else if( wait is WaitUntil until ) ready = until.predicate;
			else if( wait is WWW www ) ready = () => www.isDone;
			else if( wait is Coroutine inner ) ready = () => inner.done;
			else ready = () => true;
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds( float seconds ) { this.seconds = seconds; }
	}

	public sealed class WaitUntil : YieldInstruction
	{
		internal Func<bool> predicate;
		public WaitUntil( Func<bool> predicate ) { this.predicate = predicate; }
	}

	/// <summary>
	/// The frame loop that the host (and a test) drives: Awake, Start, coroutines, then whatever
	/// hooks into the frame (the tweens).
	/// </summary>
	public static class Engine
	{
		public const float FRAME_TIME = 1f / 60f;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static int frameCount;

		public static event Action frame;

		/// <summary>
		/// Destroys every object and restarts the clock.
		/// </summary>
		public static void Reset()
		{
			foreach( GameObject go in objects.ToList() ) Object.Destroy( go );
			coroutines.Clear();
			frameCount = 0;
		}

		/// <summary>
		/// Runs the frames of that many seconds, one at least.
		/// </summary>
		public static void Run( float seconds )
		{
			int frames = Math.Max( 1, (int)Math.Round( seconds / FRAME_TIME ) );
			for( int i = 0; i < frames; i++ ) Tick();
		}

		private static void Tick()
		{
			frameCount++;
			foreach( GameObject root in objects.Where( go => go.transform.parent == null ).ToList() ) Awaken( root );
			foreach( MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>().Where( b => b.awoken && !b.started ) )
			{
				behaviour.started = true;
				Call( behaviour, "Start", null );
			}
			foreach( Coroutine routine in coroutines.ToList() ) routine.Step();
			coroutines.RemoveAll( c => c.done );
			if( frame != null ) frame();
		}

		internal static Coroutine Start( MonoBehaviour owner, string name, IEnumerator body )
		{
			Coroutine routine = new Coroutine { owner = owner, name = name, body = body };
			coroutines.Add( routine );
			routine.Step();
			return routine;
		}

		internal static void Awaken( GameObject go )
		{
			foreach( GameObject active in go.activeInHierarchy ? go.ActiveTree().ToList() : new List<GameObject>() )
			{
				foreach( MonoBehaviour behaviour in active.components.OfType<MonoBehaviour>().Where( b => !b.awoken ).ToList() )
				{
					behaviour.awoken = true;
					Call( behaviour, "Awake", null );
				}
			}
		}

		internal static void StopInactive()
		{
			foreach( Coroutine routine in coroutines.Where( c => !c.owner.gameObject.activeInHierarchy ) ) routine.done = true;
		}

		internal static MethodInfo FindMethod( Type type, string name, object value )
		{
			for( ; type != null; type = type.BaseType )
			{
				MethodInfo found = type.GetMethods( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly )
					.Where( m => m.Name == name && m.GetParameters().Length <= 1 )
					.Where( m => m.GetParameters().Length == 0 || value == null || m.GetParameters()[0].ParameterType.IsInstanceOfType( value ) )
					.OrderByDescending( m => m.GetParameters().Length ).FirstOrDefault();
				if( found != null ) return found;
			}
			return null;
		}

		/// <summary>
		/// Calls the named method of the component, with the value where it takes one; false when
		/// it has none.
		/// </summary>
		internal static bool Call( Component component, string name, object value )
		{
			MethodInfo method = FindMethod( component.GetType(), name, value );
			if( method == null ) return false;
			try
			{
				method.Invoke( component, method.GetParameters().Length == 0 ? null : new[] { value } );
			}
			catch( TargetInvocationException e )
			{
				ExceptionDispatchInfo.Capture( e.InnerException ).Throw();
			}
			return true;
		}
	}
}
