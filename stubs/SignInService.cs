// Stands in for the game-sign-in service behind AdAccess (player sign-in, leaderboard,
// achievements). It signs in one local player at once, keeps that player's best score and the
// achievements reported in a file beside the save (as the service kept them for the player), and
// prints a board when one is opened. Sign-out forgets the player until the next sign-in.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class SignInService
{
	static bool	s_bSignedIn;

	static string FilePath { get { return Path.Combine( Application.persistentDataPath, "SignInService.txt" ); } }

	// The first line is the best score, each line after it an achievement.
	static List<string> Records()
	{
		List<string> records = File.Exists( FilePath ) ? new List<string>( File.ReadAllLines( FilePath ) ) : new List<string>();
		if( records.Count == 0 ) records.Add( "0" );
		return records;
	}

	public static void SignIn( Action<bool> onDone )
	{
		s_bSignedIn = true;
		Debug.Log( "SignInService: signed in as the local player" );
		onDone( true );
	}

	public static void SignOut()
	{
		s_bSignedIn = false;
		Debug.Log( "SignInService: signed out" );
	}

	public static bool ReportScore( int nScore )
	{
		if( !s_bSignedIn ) return false;
		List<string> records = Records();
		if( nScore > int.Parse( records[0] ) ){
			records[0] = nScore.ToString();
			File.WriteAllLines( FilePath, records );
		}
		return true;
	}

	public static bool ReportAchievement( string strAchievement )
	{
		if( !s_bSignedIn ) return false;
		List<string> records = Records();
		if( records.IndexOf( strAchievement, 1 ) < 0 ){
			records.Add( strAchievement );
			File.WriteAllLines( FilePath, records );
			Debug.Log( "SignInService: achievement unlocked: " + strAchievement );
		}
		return true;
	}

	public static bool ShowLeaderboard()
	{
		if( !s_bSignedIn ) return false;
		Debug.Log( "SignInService: leaderboard\n  1. local player  " + Records()[0] );
		return true;
	}

	public static bool ShowAchievements()
	{
		if( !s_bSignedIn ) return false;
		List<string> records = Records();
		records.RemoveAt( 0 );
		Debug.Log( "SignInService: achievements: " + ( records.Count > 0 ? string.Join( ", ", records ) : "none yet" ) );
		return true;
	}
}
