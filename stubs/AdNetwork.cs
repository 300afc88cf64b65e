// Stands in for the ad network's plug-in behind AdAccess. No ad is fetched or shown: the banner is
// the placeholder object the game hands it, switched on and off as asked while the network runs
// and is not paused. The other-apps view has nothing to show and says so.
using UnityEngine;

public static class AdNetwork
{
	static bool			s_bRunning;
	static bool			s_bPaused;
	static GameObject	s_Banner;

	public static void Start()
	{
		s_bRunning = true;
	}

	public static void Stop()
	{
		s_bRunning = false;
	}

	public static void Pause( bool bPause )
	{
		s_bPaused = bPause;
	}

	public static void SetBanner( GameObject placeholder )
	{
		s_Banner = placeholder;
	}

	public static void ShowBanner( bool bShow )
	{
		if( s_Banner != null ){
			s_Banner.SetActive( bShow && s_bRunning && !s_bPaused );
		}
	}

	public static void ShowAppView()
	{
		Debug.Log( "AdNetwork: app view (no apps to show)" );
	}
}
