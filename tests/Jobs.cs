// The jobs of the game, typed into the example's scene as a user would; one class, so they run one at a time.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class Jobs
{
	/// <summary>
	/// Collects everything written to the console, such as the sound and open lines, so tests can
	/// check what ends it.
	/// </summary>
	StringWriter _out = new StringWriter();

	public Jobs()
	{
		// xUnit makes a new instance for each test, so every test starts from a scene freshly
		// built by Load, with the console pointed at its own writer.
		Console.SetOut( _out );
		Program.Load();
	}

	// -------------------------------------------------------------------------
	string Do( params string[] commands )
	{
		// Stays null when no command is given; otherwise only the last command's screen is kept.
		string screen = null;
		foreach( string command in commands )
			screen = Program.Command( command );

		return screen;
	}

	// Typed input: space, then a goal, so many times.
	static string Goals( string goal, int count )
	{
		// Goals( "GoalRight", 2 ) gives "key Space\nenter Ball GoalRight\nkey Space\nenter Ball
		// GoalRight\n".
		return string.Concat( Enumerable.Repeat( "key Space\nenter Ball " + goal + "\n", count ) );
	}

	string Type( string input )
	{
		// TrimEnd drops the last newline; without it the empty final line would hit the usage text
		// in Command and hide the real screen.
		return Do( input.TrimEnd().Split( '\n' ) );
	}

	// Runs the example's own program with this input, to its end or to quit.
	static string Run( string input )
	{
		// A separate process runs the example's Main, so Application.Quit's Environment.Exit ends
		// only that process and not the test runner.
		Process p = Process.Start( new ProcessStartInfo( "dotnet", typeof( Program ).Assembly.Location ) { RedirectStandardInput = true, RedirectStandardOutput = true } );
		p.StandardInput.Write( input );
		// Closing the input makes Console.ReadLine return null, so Main ends if nothing quits it
		// first.
		p.StandardInput.Close();
		return p.StandardOutput.ReadToEnd();
	}

	static int Bumpers( string name )
	{
		// Counts only active objects with that name, so a hidden bank counts 0 and a restored one
		// counts again.
		return Scene.objects.Count( o => o.name == name && o.active );
	}

	/// <summary>
	/// The closing " |" makes Contains match the whole label list rather than a prefix.
	/// </summary>
	const string Menu = "menu 1 Player, 2 Players, Toggle Bumpers, Credits, Quit |";

	#region JOBS
	// -------------------------------------------------------------------------
	[Fact]
	public void DemoPlaysOnStartAndNobodyWins()
	{
		Assert.Contains( "Ball (0, 0) v (0, 0)", Program.Screen() );
		// One frame at velocity 10 moves 10 × 0.02 = 0.2 on each axis.
		Assert.Contains( "Ball (0.2, 0.2) v (10, 10)", Do( "wait 1" ) );
		// At 15 × 0.02 = 0.3 a frame, 0.6 is two frames of movement for the right paddle.
		Assert.Contains( "PaddleLeft (-8, 0) v (0, 0) | PaddleRight (8, 0.6) v (0, 15)", Do( "wait 7" ) );

		Do( "wait 13" );
		string screen = Type( Goals( "GoalRight", 8 ) );
		// Eight goals, more than the seven that win in a game, leave the demo going, with no
		// winner in the status and the menu still shown.
		Assert.Contains( "status \"\" | score 8-0 | " + Menu + " Ball (0, 0)", screen );
	}

	// -------------------------------------------------------------------------
	[Fact]
	public void OnePlayerGivesArrowsToLeftAndRightToComputerEvenAfterTwoPlayers()
	{
		string screen = Do( "click 2 Players", "key Escape", "click 1 Player" );
		// No labels drawn joins to an empty string, so the menu shows as "menu  |" with two
		// spaces.
		Assert.Contains( "status \"Press space to start\" | score 0-0 | menu  | Ball none", screen );
		Assert.EndsWith( "sound newGame\n", _out.ToString() );

		Assert.Contains( "PaddleLeft (-8, 0.6) v (0, 15)", Do( "key UpArrow 3" ) );
		Assert.Contains( "PaddleRight (8, 0.6) v (0, 15)", Do( "key Space", "wait 8" ) );
	}

	// -------------------------------------------------------------------------
	[Fact]
	public void TwoPlayersMovesRightPaddleOnWS()
	{
		Assert.Contains( "PaddleLeft (-8, 0.6) v (0, 15) | PaddleRight (8, 0) v (0, 0)", Do( "click 2 Players", "key UpArrow 3" ) );
		Assert.Contains( "PaddleRight (8, 0.6) v (0, 15)", Do( "key W 3" ) );
		Assert.Contains( "PaddleRight (8, 0.6) v (0, -15)", Do( "key S 2" ) );
		Assert.Contains( "PaddleRight (8, 0.3) v (0, 0)", Do( "key Space", "wait 8" ) );
	}

	// -------------------------------------------------------------------------
	[Fact]
	public void SpaceLaunchesOnlyWhenNoBallIsInPlay()
	{
		Do( "click 1 Player" );
		Assert.Contains( "status \"\" | score 0-0 | menu  | Ball (0, 0) v (0, 0)", Do( "key Space" ) );
		// Two frames at 0.2 give 0.4; the second Space leaves the ball in play and its velocity
		// unchanged.
		Assert.Contains( "Ball (0.4, 0.4) v (10, 10)", Do( "wait 1", "key Space" ) );
	}

	// -------------------------------------------------------------------------
	[Fact]
	public void BallTurnsOnWallsPaddlesAndBumpers()
	{
		Do( "click 1 Player", "key Space", "wait 13" );
		Assert.Contains( "v (10, 10)", Do( "enter Ball WallFloor" ) );
		Assert.Contains( "v (10, -10)", Do( "enter Ball WallCeiling" ) );
		Assert.Contains( "v (-12.5, -12.5)", Do( "enter Ball PaddleRight" ) );
		Assert.Contains( "v (-12.5, -12.5)", Do( "enter Ball PaddleLeft" ) ); // too soon after the last hit
		// Thirteen frames put 0.26 on Time.time; each counted paddle hit here adds 2.5 to the
		// speed, 10 to 12.5 to 15.
		Assert.Contains( "v (15, -15)", Do( "wait 13", "enter Ball PaddleLeft" ) );
		Assert.Contains( "v (-15, -15)", Do( "wait 13", "enter Ball BumperRight" ) );
		// One bumper hit leaves two of the three right bumpers active.
		Assert.Equal( 2, Bumpers( "BumperRight" ) );
		Assert.Contains( "sound bounce\nsound bounce\nsound bounce\nsound bounce\nsound bumperBreak\n", _out.ToString() );
	}

	// -------------------------------------------------------------------------
	[Fact]
	public void GoalsServeTowardTheScorerAndTheSeventhWins()
	{
		Do( "click 1 Player", "wait 13", "key Space" );
		string screen = Do( "enter Ball GoalLeft" );
		// A score of 0-1 after GoalLeft means the right side scored; the serve at 612 then goes
		// right with +10, and the goal in GoalRight at 613 sends it left with -10.
		Assert.Contains( "status \"Press space to launch ball.\" | score 0-1 | menu  | Ball none", screen );
		Assert.Contains( "sound goalScored", _out.ToString() );
		Assert.Contains( "Ball (0.2, 0.2) v (10, 10)", Do( "key Space", "wait 1" ) );
		Assert.Contains( "Ball (-0.2, 0.2) v (-10, 10)", Do( "enter Ball GoalRight", "key Space", "wait 1" ) );

		// space does nothing after the win
		screen = Type( Goals( "GoalRight", 6 ) + "key Space" );
		Assert.Contains( "status \"Player 1 wins!\" | score 7-1 | " + Menu + " Ball none", screen );
	}

	// -------------------------------------------------------------------------
	[Fact]
	public void ToggleBumpersHidesBanksAndBringsBrokenBack()
	{
		Do( "wait 13", "enter Ball BumperRight" );
		// GameObject.Find skips inactive objects, so a hidden bumper makes Command answer that it
		// is not there.
		Assert.Equal( "BumperRight is not there", Do( "click Toggle Bumpers", "enter Ball BumperRight" ) );
		Assert.Equal( 0, Bumpers( "BumperLeft" ) );
		Do( "key T" );
		// Showing the bank again brings back all three, the one broken at 624 included.
		Assert.Equal( 3, Bumpers( "BumperRight" ) );
	}

	// -------------------------------------------------------------------------
	[Fact]
	public void CreditsOpenAddressesAndBackReturns()
	{
		string screen = Do( "click Credits" );
		Assert.Contains( "status \"Some of the sounds in this project were created by Sam Rowe (SoundSmith) soundsmith.example\" | score 0-0 | menu Game by Rowan Hale, Third Party Assets, Back |", screen );
		Do( "click Game by Rowan Hale", "click Third Party Assets" );
		// OpenURL writes "open " and the address to the console, one line each in click order.
		Assert.Contains( "open http://blog.rowanhale.example/category/games/\nopen http://opengameart.org/content/paddles\n", _out.ToString() );
		Assert.Contains( "status \"\" | score 0-0 | " + Menu, Do( "click Back" ) );
	}

	// -------------------------------------------------------------------------
	[Fact]
	public void EscapeTogglesMenuInPlayAndLeavesCreditsAfterGameOver()
	{
		Assert.Contains( "status \"\" | score 0-0 | " + Menu, Do( "click 1 Player", "key Escape" ) );
		Assert.Contains( "menu  |", Do( "key Escape" ) );

		string lose = "click 1 Player\nwait 13\n" + Goals( "GoalLeft", 7 );
		Assert.Contains( "Player 2 wins!", Type( lose ) );
		// After game over, Escape from the credits gives back the main menu.
		Assert.Contains( "status \"\" | score 0-7 | " + Menu, Do( "click Credits", "key Escape" ) );
		// After game over, Escape quits, so this has to run in the separate process.
		Assert.EndsWith( "\nquit\n", Run( lose + "key Escape\nwait 1\n" ) );
	}

	// -------------------------------------------------------------------------
	[Fact]
	public void ResetStartsTheGameAfresh()
	{
		Do( "click 2 Players", "key UpArrow 3", "key S 3", "wait 13", "key Space", "enter Ball GoalLeft", "key Space", "wait 13", "enter Ball BumperRight" );
		Assert.Equal( "status \"Press space to start\" | score 0-0 | menu  | Ball none | PaddleLeft (-8, 0) v (0, 0) | PaddleRight (8, 0) v (0, 0)", Do( "key R" ) );
		Assert.Equal( 3, Bumpers( "BumperRight" ) );
	}

	// -------------------------------------------------------------------------
	[Fact]
	public void QuitEndsTheProgram()
	{
		// Quit exits within the click's frame, before Main prints that command's screen, so "quit"
		// is the whole output.
		Assert.Equal( "quit\n", Run( "click Quit\nwait 1\n" ) );
	}

	// -------------------------------------------------------------------------
	[Fact]
	public void PaddlesStopAtTheWalls()
	{
		// While the paddle touches the ceiling, up keys leave it still; moving down still works,
		// and leaving the wall frees it again.
		Do( "click 1 Player", "enter PaddleLeft WallCeiling" );
		Assert.Contains( "PaddleLeft (-8, 0) v (0, 0)", Do( "key UpArrow 3" ) );
		Assert.Contains( "PaddleLeft (-8, -0.6) v (0, -15)", Do( "key DownArrow 3" ) );
		Assert.Contains( "PaddleLeft (-8, -0.3) v (0, 15)", Do( "exit PaddleLeft WallCeiling", "key UpArrow 3" ) );
		Assert.Contains( "PaddleLeft (-8, 0) v (0, 0)", Do( "enter PaddleLeft WallFloor", "key DownArrow 3" ) );
	}
	#endregion
}
