/*
 * Runs the game's session: it finds the scene's paddles, score texts, bumper banks and status text
 * by name in Awake, then spawns balls and handles keys and the on-screen menu. LaunchBall creates
 * a Ball, gives it this manager and the current direction, and hands its rigidbody to both paddles
 * so their AI can track it. The Ball writes back into this class's shared state on each goal: it
 * updates the scores, sets ballDir and gameOver, and in demo mode calls LaunchBall again. Awake
 * must fill the lists before any launch, because Ball.Init reads scores and statusText at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class Manager : MonoBehaviour
{
	
	// PUBLIC VARIABLES //
	public AudioClip newGameClip, goalScoredClip, bounceClip, bumperBreakClip;
	public bool gameOver = false;
	/// <summary>
	/// LaunchBall copies this into each new ball, and the ball overwrites it on every goal, so the
	/// value always reflects the last goal scored.
	/// </summary>
	public int ballDir = 1; // 1 = right, -1 = left
	/// <summary>
	/// While true, Start launches a ball at once and each goal relaunches without waiting for
	/// Space; both player buttons set it false.
	/// </summary>
	public bool demo = true; // demo - computer vs computer plays by default.
	public Ball ballPrefab;

	// PRIVATE VARIABLES //
	Ball _ballInstance;
	GUIText _statusText;
	/// <summary>
	/// Index order matters in these lists: 0 is left and 1 is right, which is what Ball.Init and
	/// the player buttons rely on.
	/// </summary>
	List< GameObject > _bumperz = new List< GameObject >();
	List< Paddle > _paddlez = new List< Paddle >();
	List< GUIText > _scorez = new List< GUIText >();
	bool _showGUI = true;
	bool _showCredits = false;
	bool _useBumpers = true;

	#region PROPERTIES
	public List< GameObject > bumpers
	{
		get { return _bumperz; }
	}
	
	public List< Paddle > paddles
	{
		get { return _paddlez; }
	}
	
	public List< GUIText > scores
	{
		get	{ return _scorez; }
	}
	
	public GUIText statusText
	{
		get { return _statusText; }
	}
	#endregion
	
	// -------------------------------------------------------------------------
	void Awake()
	{
		// If a named object is missing, Find returns null and the GetComponent calls below throw.
		_bumperz.Add( GameObject.Find( "BumpersLeft" ) );
		_bumperz.Add( GameObject.Find( "BumpersRight" ) );
		
		_paddlez.Add( GameObject.Find( "PaddleLeft" ).GetComponent<Paddle>() );
		_paddlez.Add( GameObject.Find( "PaddleRight" ).GetComponent<Paddle>() );
		
		_scorez.Add( GameObject.Find( "ScoreLeft" ).GetComponent<GUIText>() );
		_scorez.Add( GameObject.Find( "ScoreRight" ).GetComponent<GUIText>() );

		_statusText = GameObject.Find( "StatusText" ).GetComponent<GUIText>();
	}
	
	// -------------------------------------------------------------------------
	void Start()
	{
		if( demo )
			LaunchBall();
	}
	
	// -------------------------------------------------------------------------
	void Update()
	{
		if( Input.GetKeyDown( KeyCode.Space ) )
		{
			// Unity's == treats a destroyed ball as null, so Space works only once the previous
			// ball has been destroyed at a goal or by Reset.
			if( !gameOver && _ballInstance == null )
				LaunchBall();
		}
		else if( Input.GetKeyDown( KeyCode.R ) )
		{
			Reset();
		}
		else if( Input.GetKeyDown( KeyCode.T ) )
		{
			// Flipping the flag alone changes nothing on screen; ResetBumpers applies it to both
			// banks.
			_useBumpers = !_useBumpers;
			ResetBumpers();
		}

		// This is checked outside the else-if chain, so Escape is handled even in a frame where
		// another key was pressed.
		if( Input.GetKeyDown( KeyCode.Escape ) )
		{
			// During play Escape toggles the menu. After a game over it quits, unless the credits
			// are open, in which case it returns to the menu.
			if( !gameOver )
			{
				_showGUI = !_showGUI;
				_showCredits = false;
				_statusText.text = string.Empty;
			}
			else if( !_showCredits )
			{
				Application.Quit();
			}
			else
			{
				_showCredits = false;
				_showGUI = true;
				_statusText.text = string.Empty;
			}
		}
	}
	
	// -------------------------------------------------------------------------
	void OnGUI()
	{
		// The menu also appears after a game over, so the players can start again without pressing
		// Escape.
		if( _showGUI || gameOver )
		{
			// Each button is 150 wide and centred. For example, on an 800-wide screen x = 400 - 75
			// = 325.
			if( GUI.Button( new Rect( ( Screen.width / 2 ) - ( 150/2 ), ( Screen.height / 2 ) + 15, 150, 30 ), "1 Player" ) )
			{
				audio.PlayOneShot( newGameClip );
				// Only the left paddle becomes human; the right paddle is under computer control,
				// even after a two-player game.
				_paddlez[ 0 ].isAI = false;
				_paddlez[ 1 ].isAI = true;
				demo = false;
				// Reset clears scores and the ball, and with demo now false nothing launches until
				// Space is pressed.
				Reset();
				_showGUI = false;
			}
			
			if( GUI.Button( new Rect( ( Screen.width / 2 ) - ( 150/2 ), ( Screen.height / 2 ) + 50, 150, 30 ), "2 Players" ) )
			{
				audio.PlayOneShot( newGameClip );
				_paddlez[ 0 ].isAI = false;
				_paddlez[ 1 ].isAI = false;
				demo = false;
				Reset();
				_showGUI = false;
			}
			
			if( GUI.Button( new Rect( ( Screen.width / 2 ) - ( 150/2 ), ( Screen.height / 2 ) + 85, 150, 30 ), "Toggle Bumpers" ) )
			{
				_useBumpers = !_useBumpers;
				ResetBumpers();
			}
			
			if( GUI.Button( new Rect( ( Screen.width / 2 ) - ( 150/2 ), ( Screen.height / 2 ) + 135, 150, 30 ), "Credits" ) )
			{
				_showCredits = true;
				_showGUI = false;
				
				_statusText.text = "Some of the sounds in this project were created by Sam Rowe (SoundSmith) soundsmith.example";
			}

			if( GUI.Button( new Rect( ( Screen.width / 2 ) - ( 150/2 ), ( Screen.height / 2 ) + 170, 150, 30 ), "Quit" ) )
			{
				Application.Quit();
			}
		}
		
		// Reached through the Credits button, which hides the main menu. Back restores the menu
		// and clears the credits text.
		if( _showCredits == true )
		{
			if( GUI.Button( new Rect( ( Screen.width / 2 ) - ( 150/2 ), ( Screen.height / 2 ) + 15, 150, 30 ), "Game by Rowan Hale" ) )
			{
				Application.OpenURL( "http://blog.rowanhale.example/category/games/" );
			}
			
			if( GUI.Button( new Rect( ( Screen.width / 2 ) - ( 150/2 ), ( Screen.height / 2 ) + 50, 150, 30 ), "Third Party Assets" ) )
			{
				Application.OpenURL( "http://opengameart.org/content/paddles" );
			}
			
			if( GUI.Button( new Rect( ( Screen.width / 2 ) - ( 150/2 ), ( Screen.height / 2 ) + 100, 150, 30 ), "Back" ) )
			{
				_showGUI = true;
				_showCredits = false;
				_statusText.text = string.Empty;
			}
		}
	}
	
	// -------------------------------------------------------------------------
	public void LaunchBall()
	{
		// The ball spawns at this manager's transform. mgr must be assigned before Init, because
		// Init reads scores and statusText through it. dir is read later in the ball's Start.
		_ballInstance = (Ball)Instantiate( ballPrefab, this.transform.position, this.transform.rotation );
		_ballInstance.name = "Ball";
		_ballInstance.mgr = this;
		_ballInstance.dir = ballDir;
		_ballInstance.Init();
		
		_statusText.text = string.Empty;
		
		// Paddles keep this reference. After the ball is destroyed it compares equal to null, and
		// the AI paddles stop.
		foreach( Paddle paddle in _paddlez )
			paddle.ball = _ballInstance.rigidbody;
	}
	
	#region PRIVATE METHODS
	// -------------------------------------------------------------------------
	void Reset()
	{
		// Reset leaves demo and the paddles' AI flags as they are; only the callers change those.
		ResetBumpers();
		
		foreach( Paddle paddle in _paddlez )
			paddle.Reset();
		
		foreach( GUIText score in _scorez )
			score.text = "0";

		_statusText.text = "Press space to start";
		
		if( _ballInstance != null )
			Destroy( _ballInstance.gameObject );
		
		gameOver = false;
	}
	
	// -------------------------------------------------------------------------
	void ResetBumpers()
	{
		// Setting the whole bank recursively also reactivates individual bumpers that the ball
		// switched off when it hit them.
		foreach( GameObject bumperBank in _bumperz )
			bumperBank.SetActiveRecursively( _useBumpers );
	}
	#endregion
}
