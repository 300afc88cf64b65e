/*
 * Callback signature that receives a TurnBasedMatch and a shouldAutoLaunch flag and returns
 * nothing.
 */
namespace GooglePlayGames.BasicApi.Multiplayer
{
	public delegate void MatchDelegate (TurnBasedMatch match, bool shouldAutoLaunch);
}
