/*
 * Callback signature that receives an Invitation and a shouldAutoAccept flag and returns nothing.
 */
namespace GooglePlayGames.BasicApi
{
	using GooglePlayGames.BasicApi.Multiplayer;

	public delegate void InvitationReceivedDelegate (Invitation
													 invitation,
	                                                 bool shouldAutoAccept);
}
