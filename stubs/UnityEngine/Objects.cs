// A plain stand-in for the Unity engine's objects and components: only what the game calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		internal virtual bool alive
		{
			get { return true; }
		}

		// -------------------------------------------------------------------------
		// As in Unity, a destroyed object and its components equal null.
		public static bool operator ==( Object a, Object b )
		{
			bool aliveA = (object)a != null && a.alive;
			return aliveA ? (object)a == (object)b : (object)b == null || !b.alive;
		}

		public static bool operator !=( Object a, Object b )
		{
			return !( a == b );
		}

		// -------------------------------------------------------------------------
		// Clones the original's object with all its components and their fields into the scene, and
		// returns the clone of the component given.
		public static Object Instantiate( Object original, Vector3 position, Quaternion rotation )
		{
			Component from = (Component)original;
			GameObject clone = (GameObject)from.gameObject.MemberwiseClone();
			clone.components = from.gameObject.components.ConvertAll( c => (Component)c.MemberwiseClone() );
			foreach( Component c in clone.components )
				c.gameObject = clone;

			clone.transform.position = position;
			clone.transform.rotation = rotation;
			Scene.objects.Add( clone );
			// Unlike Unity, which calls Awake on the clone before Instantiate returns, the clone's
			// scripts get Awake and Start only when the next Scene.Frame finds them unstarted.
			return clone.components[ from.gameObject.components.IndexOf( from ) ];
		}

		// -------------------------------------------------------------------------
		public static void Destroy( Object o )
		{
			( (GameObject)o ).destroyed = true;
			// Unity destroys at the end of the frame and can destroy a single component, but this
			// stub removes the object from the scene at once, and a component passed here fails
			// the cast above.
			Scene.objects.Remove( (GameObject)o );
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool active = true;
		internal bool destroyed = false;
		internal List< Component > components = new List< Component >();

		// -------------------------------------------------------------------------
		// Like Unity's, a new object is part of the running scene.
		public GameObject( string name, params Type[] types )
		{
			this.name = name;
			components.Add( new Transform() );
			components.AddRange( types.Select( t => (Component)Activator.CreateInstance( t ) ) );
			foreach( Component c in components )
				c.gameObject = this;

			Scene.objects.Add( this );
		}

		internal override bool alive
		{
			get { return !destroyed; }
		}

		public Transform transform
		{
			get { return GetComponent< Transform >(); }
		}

		// -------------------------------------------------------------------------
		public T GetComponent< T >()
		{
			return components.OfType< T >().FirstOrDefault();
		}

		// -------------------------------------------------------------------------
		public static GameObject Find( string name )
		{
			return Scene.objects.Find( o => o.active && o.name == name );
		}

		// -------------------------------------------------------------------------
		// Sets the object and everything below it in the transform hierarchy.
		public void SetActiveRecursively( bool state )
		{
			active = state;
			foreach( GameObject child in Scene.objects.FindAll( o => o.transform.parent == transform ) )
				child.SetActiveRecursively( state );
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public string tag
		{
			get { return gameObject.tag; }
		}

		internal override bool alive
		{
			get { return gameObject.alive; }
		}

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public Rigidbody rigidbody
		{
			get { return gameObject.GetComponent< Rigidbody >(); }
		}

		public AudioSource audio
		{
			get { return gameObject.GetComponent< AudioSource >(); }
		}
	}

	public class MonoBehaviour : Component
	{
		// Set once the script has had Awake and Start.
		internal bool started = false;
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;
		public Transform parent;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}
	}

	public class Collider : Component
	{
	}

	public class GUIText : Component
	{
		public string text = string.Empty;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		public void PlayOneShot( AudioClip clip )
		{
			// Unity plays the clip; this stub only writes its name to the console, where the tests
			// read it.
			Console.WriteLine( "sound " + clip.name );
		}
	}
}
