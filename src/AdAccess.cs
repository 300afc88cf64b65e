using UnityEngine;

/// <summary>
/// The game's wrapper around two outside services: the ad network (the banner) and the
/// game-sign-in service (sign-in, leaderboard, achievements). m_nResult_Social is -1 while a
/// request is pending, 0 when it went through and above 0 when it failed.
/// </summary>
public static class AdAccess
{
	public static bool	m_bSignedIn;
	public static bool	m_bSocialBusy;
	public static int	m_nResult_Social;

	enum SOCIAL_REQ
	{
		none = 0,
		signin,
		leaderboard,
		achievement,
	}

	static bool			m_bDispAdBanner;
	static SOCIAL_REQ	m_nSocialReq;
	static bool			m_bWaitSignIn;
	static int			m_nReportPoint;

	//----------------------------
	// 広告
	//----------------------------
	// fScreenRate is the UI scale of the screen; the placeholder banner is already laid out in UI
	// units, so it needs nothing from it.
	public static void Init( float fScreenRate, GameObject adBanner ){
		AdNetwork.SetBanner( adBanner );
		m_bDispAdBanner = false;
		UpdateAdBanner();
	}

	public static void InitPlugin(){
		AdNetwork.Start();

		// A player who signed in before is signed in again at start.
		if( GameData.m_bAutoSignIn ){
			StartSocial( SOCIAL_REQ.signin );
		}
	}

	public static void DispAdBanner( bool bDisp ){
		m_bDispAdBanner = bDisp;
		UpdateAdBanner();
	}

	// Runs every frame, so switching ads off in the settings hides the banner at once.
	public static void UpdateAdBanner(){
		AdNetwork.ShowBanner( m_bDispAdBanner && !GameData.m_bAdOff );
	}

	public static void CallAppView(){
		AdNetwork.ShowAppView();
	}

	public static void _OnApplicationPause( bool bPause ){
		AdNetwork.Pause( bPause );
	}

	public static void Release(){
		AdNetwork.Stop();
	}

	//----------------------------
	// サインイン・ランキング・実績
	//----------------------------
	public static void OpenLeaderBoard( int nPoint ){
		m_nReportPoint = nPoint;
		StartSocial( SOCIAL_REQ.leaderboard );
	}

	public static void OpenAchievementBoard(){
		StartSocial( SOCIAL_REQ.achievement );
	}

	public static void Social_SignOut(){
		SignInService.SignOut();
		m_bSignedIn = false;
		GameData.m_bAutoSignIn = false;
	}

	// Reports each achievement reached in the game that the service has not been told of yet.
	public static void CheckAchievementDone(){
		for( int i=0; i<GameData.m_bAchivementResult_local.Length; i++ ){
			if( GameData.m_bAchivementResult_local[i] && !GameData.m_bAchivementResult[i] ){
				GameData.m_bAchivementResult[i] = SignInService.ReportAchievement( ((ACHIEVEMENT_TYPE)i).ToString() );
			}
		}
	}

	public static void InitAchievement(){
		for( int i=0; i<GameData.m_bAchivementResult_local.Length; i++ ){
			GameData.m_bAchivementResult_local[i] = false;
			GameData.m_bAchivementResult[i] = false;
		}
	}

	static void StartSocial( SOCIAL_REQ req ){
		m_nSocialReq = req;
		m_bSocialBusy = true;
		m_nResult_Social = -1;

		if( !m_bSignedIn ){
			m_bWaitSignIn = true;
			SignInService.SignIn( OnSignIn );
		}
	}

	static void OnSignIn( bool bSuccess ){
		m_bSignedIn = bSuccess;
		GameData.m_bAutoSignIn = bSuccess;
		m_bWaitSignIn = false;
	}

	// Carries a request on once the sign-in has answered; a refused sign-in fails it.
	public static void UpdateSocial(){
		if( m_nSocialReq == SOCIAL_REQ.none || m_bWaitSignIn ){
			return;
		}

		int nResult = 1;
		if( m_bSignedIn ){
			switch( m_nSocialReq ){
			case SOCIAL_REQ.signin:
				CheckAchievementDone();
				nResult = 0;
				break;
			case SOCIAL_REQ.leaderboard:
				if( SignInService.ReportScore( m_nReportPoint ) && SignInService.ShowLeaderboard() ){
					nResult = 0;
				}
				break;
			case SOCIAL_REQ.achievement:
				CheckAchievementDone();
				if( SignInService.ShowAchievements() ){
					nResult = 0;
				}
				break;
			}
		}

		m_nSocialReq = SOCIAL_REQ.none;
		m_nResult_Social = nResult;
		m_bSocialBusy = false;
	}
}
