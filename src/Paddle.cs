/*
 * Moves a paddle vertically, either by following the ball (AI) or from keys. Update only decides
 * an intent through the MoveUp, MoveDown and StopMoving flags, and FixedUpdate turns that intent
 * into velocity. Wall triggers set hit flags that block motion past the ceiling or floor while
 * still allowing motion away from them. The ball's rigidbody is supplied from outside through the
 * ball setter each time a ball is launched.
 */
using UnityEngine;

public class Paddle : MonoBehaviour
{
	
	// SERIALIZED VARIABLES //
	public bool isLeftPaddle = true;
	/// <summary>
	/// The manager's menu buttons overwrite this when a game starts.
	/// </summary>
	public bool isAI = true;

	// PRIVATE VARIABLES //
	bool _moving = false;
	bool _moveUp = false;
	/// <summary>
	/// Stays true only between entering and exiting the ceiling trigger.
	/// </summary>
	bool _hitTop = false;
	bool _hitBottom = false;
	/// <summary>
	/// Vertical speed applied directly as velocity, in units per second.
	/// </summary>
	float _speed = 15f;
	Rigidbody _ball;
	Vector3 _startPosition;
	
	public Rigidbody ball {
		set {
			_ball = value;
		}
	}
	
	// -------------------------------------------------------------------------
	void Awake()
	{
		// Captured before any movement, so Reset can return here.
		_startPosition = this.transform.position;
	}
	
	// -------------------------------------------------------------------------
	void Update()
	{
		if( isAI )
		{
			if( BallApproaching() )
			{
				// Positive when the ball is above the paddle. For example, ball y 4 and paddle y 2
				// gives 2, so the paddle moves up; ball y 2.6 gives 0.6, under the 1 threshold, so
				// it stops.
				float difference = _ball.position.y - rigidbody.position.y;
				if( difference > 0 )
					MoveUp();
				else
					MoveDown();
				
				// damnit! ugly fudging of numbers. this is here to help it not jitter when close to where it should be.
				// if this stops working, try commenting it out and lowering the paddle speed.
				if( Mathf.Abs( difference ) < 1f ) 
					StopMoving();
			}
			else
				StopMoving();
		}
		else
		{
			// Both the flag and the object name must match; otherwise no branch runs and the
			// previous movement state persists.
			if( isLeftPaddle && this.gameObject.name == "PaddleLeft" )
			{
				if( Input.GetKey( KeyCode.UpArrow ) )
					MoveUp();
				else if( Input.GetKey( KeyCode.DownArrow ) )
					MoveDown();
				else
					StopMoving();
			}
			else if( !isLeftPaddle && this.gameObject.name == "PaddleRight" )
			{
				if( Input.GetKey( KeyCode.W ) )
					MoveUp();
				else if( Input.GetKey( KeyCode.S ) )
					MoveDown();
				else
					StopMoving();
			}
		}
	}
	
	// -------------------------------------------------------------------------
	void MoveUp()
	{
		_moving = true;
		_moveUp = true;
	}
	
	// -------------------------------------------------------------------------
	void MoveDown()
	{
		_moving = true;
		_moveUp = false;
	}
	
	// -------------------------------------------------------------------------
	void StopMoving()
	{
		_moving = false;
	}
	
	// -------------------------------------------------------------------------
	void FixedUpdate()
	{
		if( _moving )
		{
			if( _moveUp )
			{
				// At the ceiling, upward intent gives zero velocity, but downward intent is still
				// honoured below.
				if( _hitTop )
					rigidbody.velocity = Vector3.zero;
				else
					rigidbody.velocity = new Vector3( 0f, _speed, 0f );
			}
			else if( !_moveUp )
			{
				if( _hitBottom )
					rigidbody.velocity = Vector3.zero;
				else
					rigidbody.velocity = new Vector3( 0f, -_speed, 0f );
			}
		}
		else
			rigidbody.velocity = Vector3.zero;
	}
	
	// -------------------------------------------------------------------------
	void OnTriggerEnter( Collider col )
	{
		if( col.tag == "Wall" )
		{
			if( col.name == "WallCeiling" )
				_hitTop = true;
			else if( col.name == "WallFloor" )
				_hitBottom = true;
		}
	}
	
	/// <summary>
	/// Clearing the flag on exit lets the paddle move toward that wall again.
	/// </summary>
	void OnTriggerExit( Collider col )
	{
		if( col.tag == "Wall" )
		{
			if( col.name == "WallCeiling" )
				_hitTop = false;
			else if( col.name == "WallFloor" )
				_hitBottom = false;
		}
	}
	
	#region PRIVATE METHODS
	// -------------------------------------------------------------------------
	bool BallApproaching()
	{
		// _ball is null before the first launch and after a ball is destroyed, so the AI simply
		// stops moving.
		if( _ball != null )
		{
			if( isLeftPaddle )
			{
				if( _ball.velocity.x < 0f )
					return true;
			}
			
			if( !isLeftPaddle )
			{
				if( _ball.velocity.x > 0f )
					return true;
			}
		}
		
		return false;
	}
	#endregion
	
	#region PUBLIC METHODS
	// -------------------------------------------------------------------------
	public void Reset()
	{
		// Only the position is restored; the movement and wall flags keep their values.
		this.transform.position = _startPosition;
	}
	#endregion
}
