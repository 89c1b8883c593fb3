// The host's part of the Unity engine for the game: builds the scene in code, runs the first frame,
// then takes typed commands, one a line, and prints the screen after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	// -------------------------------------------------------------------------
	public static void Main()
	{
		Load();
		string line;
		while( ( line = Console.ReadLine() ) != null )
			Console.WriteLine( Command( line ) );
	}

	// -------------------------------------------------------------------------
	// Builds the scene with the names, tags and components that the scripts look up, and runs the
	// first frame.
	public static void Load()
	{
		Scene.Load();
		GameObject ball = new GameObject( "Ball", typeof( Ball ), typeof( Rigidbody ), typeof( AudioSource ), typeof( Collider ) );
		Scene.objects.Remove( ball ); // a prefab is not part of the scene

		Manager mgr = new GameObject( "Manager", typeof( Manager ), typeof( AudioSource ) ).GetComponent< Manager >();
		mgr.ballPrefab = ball.GetComponent< Ball >();
		mgr.newGameClip = new AudioClip { name = "newGame" };
		mgr.goalScoredClip = new AudioClip { name = "goalScored" };
		mgr.bounceClip = new AudioClip { name = "bounce" };
		mgr.bumperBreakClip = new AudioClip { name = "bumperBreak" };

		foreach( string side in new[] { "Left", "Right" } )
		{
			GameObject paddle = Make( "Paddle" + side, "Paddle", typeof( Paddle ), typeof( Rigidbody ) );
			paddle.GetComponent< Paddle >().isLeftPaddle = side == "Left";
			paddle.transform.position = new Vector3( side == "Left" ? -8f : 8f, 0f, 0f );

			new GameObject( "Score" + side, typeof( GUIText ) ).GetComponent< GUIText >().text = "0";
			Make( "Goal" + side, "Goal" );
			Transform bank = new GameObject( "Bumpers" + side ).transform;
			for( int i = 0; i < 3; i++ )
				Make( "Bumper" + side, "Bumper" ).transform.parent = bank;
		}

		new GameObject( "StatusText", typeof( GUIText ) );
		Make( "WallCeiling", "Wall" );
		Make( "WallFloor", "Wall" );
		Scene.Frame();
	}

	// -------------------------------------------------------------------------
	// An object that the ball or a paddle can touch.
	static GameObject Make( string name, string tag, params Type[] types )
	{
		return new GameObject( name, types.Append( typeof( Collider ) ).ToArray() ) { tag = tag };
	}

	// -------------------------------------------------------------------------
	public static string Command( string line )
	{
		string[] words = line.Split( ' ' );
		switch( words[ 0 ] )
		{
			case "key":
				KeyCode key = Enum.Parse< KeyCode >( words[ 1 ] );
				Input.held.Add( key );
				Input.down.Add( key );
				Run( words.Length > 2 ? int.Parse( words[ 2 ] ) : 1 );
				Input.held.Remove( key );
				break;
			case "click":
				GUI.click = line.Substring( 6 );
				Run( 1 );
				break;
			case "wait":
				Run( int.Parse( words[ 1 ] ) );
				break;
			case "enter":
			case "exit":
				GameObject a = GameObject.Find( words[ 1 ] ), b = GameObject.Find( words[ 2 ] );
				if( a == null || b == null )
					return ( a == null ? words[ 1 ] : words[ 2 ] ) + " is not there";

				Scene.Touch( a.GetComponent< Collider >(), b.GetComponent< Collider >(), words[ 0 ] == "enter" ? "OnTriggerEnter" : "OnTriggerExit" );
				break;
			default:
				return "commands: key NAME [FRAMES], click LABEL, enter A B, exit A B, wait FRAMES";
		}

		return Screen();
	}

	// -------------------------------------------------------------------------
	static void Run( int frames )
	{
		for( int i = 0; i < frames; i++ )
			Scene.Frame();
	}

	// -------------------------------------------------------------------------
	// The status, the scores, the menu buttons shown, then the ball and each paddle: position and velocity.
	public static string Screen()
	{
		string screen = string.Format( "status \"{0}\" | score {1}-{2} | menu {3}", Text( "StatusText" ), Text( "ScoreLeft" ), Text( "ScoreRight" ), string.Join( ", ", GUI.labels ) );
		foreach( string name in new[] { "Ball", "PaddleLeft", "PaddleRight" } )
		{
			GameObject o = GameObject.Find( name );
			screen += " | " + name + ( o == null ? " none" : " " + Show( o.transform.position ) + " v " + Show( o.GetComponent< Rigidbody >().velocity ) );
		}

		return screen;
	}

	static string Text( string name )
	{
		return GameObject.Find( name ).GetComponent< GUIText >().text;
	}

	static string Show( Vector3 v )
	{
		return string.Format( CultureInfo.InvariantCulture, "({0:0.##;-0.##;0}, {1:0.##;-0.##;0})", v.x, v.y );
	}
}
