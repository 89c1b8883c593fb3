using UnityEngine;

public class Ball : MonoBehaviour
{

	// PRIVATE VARIABLES //
	int _bounces = 0;
	float _bounceTimer = 0f;
	GUIText _scoreLeft;
	GUIText _scoreRight;
	GUIText _statusText;

	// PUBLIC VARIABLES //
	public int dir = 1; // 1 = right, -1 = left

	// PRIVATE VARIABLES //	
	int _baseSpeed = 10;
	float _speedMultiplier = 2.5f;
	Manager _mgr;
	
	public Manager mgr {
		get {
			return _mgr;
		}
		set {
			_mgr = value;
		}
	}
	
	#region PROPERTIES
	float _speed {
		get {
			return CalculateSpeed();
		}
	}
	#endregion
	
	// -------------------------------------------------------------------------
	void Start ()
	{
		// Both components use the current speed, so the ball starts on a 45 degree diagonal; with
		// no bounces that is 10 on each axis.
		rigidbody.velocity = new Vector3( _speed * dir, _speed, 0f );
	}
	
	// -------------------------------------------------------------------------
	void OnTriggerEnter( Collider col )
	{
		if( col.tag == "Wall" ) // hit a wall
		{
			audio.PlayOneShot( _mgr.bounceClip );
		
			float x = rigidbody.velocity.x;
			
			if( MovingUp() && col.name == "WallCeiling" )
				rigidbody.velocity = new Vector3( x, -_speed, 0f );
			
			else if( !MovingUp() && col.name == "WallFloor" )
				rigidbody.velocity = new Vector3( x, _speed, 0f );
		}
		else if( (Time.time - _bounceTimer) > 0.25f ) // need this check for when the ball is stuck between a bumper and a wall and gets a high rate of bounces.
		{
			_bounceTimer = Time.time;
		
			if( col.tag == "Paddle" ) // hit a paddle
			{
				audio.PlayOneShot( _mgr.bounceClip );
			
				_bounces++;

				// A paddle hit keeps the vertical direction but rescales it to the new speed,
				// because _bounces was just incremented.
				float y = -_speed;
				if( MovingUp() )
					y = _speed;
	
				// Only reverses when moving toward the paddle that was hit, so a second trigger
				// from the same paddle does nothing.
				if( MovingLeft() && col.name == "PaddleLeft" )
					rigidbody.velocity = new Vector3( _speed, y, 0f ); 

				else if( !MovingLeft() && col.name == "PaddleRight" )
					rigidbody.velocity = new Vector3( -_speed, y, 0f ); 
			}
			else if( col.tag == "Goal" ) // goal
			{
				// In demo mode the win check below is skipped, and the next ball is launched at the end.
				if( !_mgr.demo )
					_statusText.text = "Press space to launch ball.";
				
				if( col.name == "GoalLeft" ) // player 2 scores
				{
					// The score is kept only as the displayed text and parsed back, so the text
					// must always hold an integer.
					int score = int.Parse( _scoreRight.text ) + 1;
					_scoreRight.text = string.Empty + score;
					
					// The next ball serves toward the side that just scored.
					_mgr.ballDir = 1;
					
					// win condition
					if( score == 7 && !_mgr.demo )
					{
						_mgr.gameOver = true;
						_statusText.text = "Player 2 wins!";
					}
					else
						_mgr.audio.PlayOneShot( _mgr.goalScoredClip );
				}
				else if( col.name == "GoalRight" ) // player 1 scores
				{
					int score = int.Parse( _scoreLeft.text ) + 1;
					_scoreLeft.text = string.Empty + score;
					
					_mgr.ballDir = -1;
					
					// win condition
					if( score == 7 && !_mgr.demo )
					{
						_mgr.gameOver = true;
						_statusText.text = "Player 1 wins!";
					}
					else
						_mgr.audio.PlayOneShot( _mgr.goalScoredClip );
				}
				
				// In demo mode the next ball is launched right away, toward the side that just scored.
				if( _mgr.demo )
					_mgr.LaunchBall();
				
				// Destroying the ball leaves the manager's reference null, which lets space launch
				// the next one.
				Destroy( this.gameObject );
			}
			else if( col.tag == "Bumper" ) // hit a bumper
			{
				audio.PlayOneShot( _mgr.bumperBreakClip );
			
				// A bumper keeps the vertical speed unchanged and only reverses the horizontal
				// direction at the current speed.
				float y = rigidbody.velocity.y;
			
				if( MovingLeft() && col.name == "BumperLeft" )
					rigidbody.velocity = new Vector3( _speed, y, 0f ); 

				else if( !MovingLeft() && col.name == "BumperRight" )
					rigidbody.velocity = new Vector3( -_speed, y, 0f ); 
			
				// Only the hit bumper is hidden; ResetBumpers brings the whole bank back.
				col.gameObject.active = false; // deactivate hit bumper
			}
		}		
	}

	// -------------------------------------------------------------------------
	public void Init()
	{
		_scoreLeft = _mgr.scores[ 0 ];
		_scoreRight = _mgr.scores[ 1 ];
		_statusText = _mgr.statusText;
	}
	
	#region PRIVATE METHODS
	// -------------------------------------------------------------------------
	float CalculateSpeed()
	{
		// Each paddle hit adds 2.5, so after 4 hits the speed is 10 + 4 * 2.5 = 20 on each axis.
		return ( _baseSpeed + ( _bounces * _speedMultiplier ) );
	}
	
	// -------------------------------------------------------------------------
	bool MovingLeft()
	{
		if( rigidbody.velocity.x < 0f )
			return true;
		
		return false;
	}
	
	// -------------------------------------------------------------------------
	bool MovingUp()
	{
		if( rigidbody.velocity.y > 0f )
			return true;

		return false;
	}
	#endregion
}
