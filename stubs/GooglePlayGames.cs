// Stands in for the two types of the game-services plug-in that the delegates in
// src/GooglePlayGames name. No member of them is used: they are empty.
namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class TurnBasedMatch
	{
	}

	public class Invitation
	{
	}
}
