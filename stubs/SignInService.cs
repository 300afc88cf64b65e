// Stands in for the game-sign-in service behind AdAccess (player sign-in, leaderboard,
// achievements). Sign-in is refused, every time: no player is ever signed in, so every score or
// achievement report and every board request fails, and the game shows its network error.
using System;
using UnityEngine;

public static class SignInService
{
	public static void SignIn( Action<bool> onDone )
	{
		Debug.Log( "SignInService: sign-in refused" );
		onDone( false );
	}

	public static void SignOut()
	{
	}

	// The reports and boards below need a signed-in player, and there never is one.
	public static bool ReportScore( int nScore )
	{
		return false;
	}

	public static bool ReportAchievement( int nAchievementID )
	{
		return false;
	}

	public static bool ShowLeaderboard()
	{
		return false;
	}

	public static bool ShowAchievements()
	{
		return false;
	}
}
