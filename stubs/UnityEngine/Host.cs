// A plain stand-in for the Unity engine's Input, GUI, Application and frame loop. There is no physics
// engine: the host says when two objects start and stop touching.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Input
	{
		// The host holds keys here; a key is down only in the first frame it is held.
		public static HashSet< KeyCode > held = new HashSet< KeyCode >(), down = new HashSet< KeyCode >();

		public static bool GetKey( KeyCode key )
		{
			return held.Contains( key );
		}

		public static bool GetKeyDown( KeyCode key )
		{
			return down.Contains( key );
		}
	}

	public static class GUI
	{
		// The label the host clicks in the next frame, and the labels drawn in the last frame.
		public static string click;
		public static List< string > labels = new List< string >();

		public static bool Button( Rect position, string text )
		{
			labels.Add( text );
			return text == click;
		}
	}

	public static class Application
	{
		public static void Quit()
		{
			Console.WriteLine( "quit" );
			Environment.Exit( 0 );
		}

		public static void OpenURL( string url )
		{
			Console.WriteLine( "open " + url );
		}
	}

	public static class Scene
	{
		public const float step = 0.02f;
		public static List< GameObject > objects = new List< GameObject >();

		// -------------------------------------------------------------------------
		// Starts the engine's state afresh, before the host builds the scene.
		public static void Load()
		{
			objects.Clear();
			Input.held.Clear();
			GUI.click = null;
			Time.time = 0f;
		}

		// -------------------------------------------------------------------------
		// One frame: Awake, then Start, once for each script; FixedUpdate, the rigidbodies moved,
		// Update, and OnGUI for the click, if any, then to draw.
		public static void Frame()
		{
			List< GameObject > live = objects.FindAll( o => o.active );
			List< MonoBehaviour > scripts = live.SelectMany( o => o.components.OfType< MonoBehaviour >() ).ToList();

			List< MonoBehaviour > fresh = scripts.FindAll( s => !s.started );
			fresh.ForEach( s => Send( s, "Awake" ) );
			fresh.ForEach( s => { s.started = true; Send( s, "Start" ); } );
			scripts.ForEach( s => Send( s, "FixedUpdate" ) );
			foreach( Rigidbody r in live.Select( o => o.GetComponent< Rigidbody >() ).Where( r => r != null ) )
				r.position = new Vector3( r.position.x + r.velocity.x * step, r.position.y + r.velocity.y * step, r.position.z + r.velocity.z * step );

			scripts.ForEach( s => Send( s, "Update" ) );
			if( GUI.click != null )
				scripts.ForEach( s => Send( s, "OnGUI" ) );

			GUI.click = null;
			GUI.labels.Clear();
			scripts.ForEach( s => Send( s, "OnGUI" ) );
			Input.down.Clear();
			Time.time += step;
		}

		// -------------------------------------------------------------------------
		// Each object gets OnTriggerEnter or OnTriggerExit with the other's collider.
		public static void Touch( Collider a, Collider b, string message )
		{
			foreach( MonoBehaviour s in a.gameObject.components.OfType< MonoBehaviour >() )
				Send( s, message, b );

			foreach( MonoBehaviour s in b.gameObject.components.OfType< MonoBehaviour >() )
				Send( s, message, a );
		}

		// -------------------------------------------------------------------------
		// Calls a message method by name, private as it is, on a script whose object is still active.
		static void Send( MonoBehaviour s, string message, params object[] args )
		{
			if( s == null || !s.gameObject.active )
				return;

			MethodInfo method = s.GetType().GetMethod( message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic );
			if( method != null )
				method.Invoke( s, args );
		}
	}
}
