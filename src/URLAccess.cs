/*
 * Holds button handlers for sharing and external links. SendSNS_Clear composes a clear message
 * from the map name, a difficulty label and localized words. It shares that message through
 * SocialConnector with capture.png from persistentDataPath. SendSNS_GameData shares a recommend
 * message with title.png. The Open methods pass fixed URLs to Application.OpenURL, and OpenReview
 * also sets GameData.m_bReviewDone.
 */
using UnityEngine;

public class URLAccess : MonoBehaviour {

 	private string GetGameImageFileName() {
		string fileName;
		// The names start with a slash so they can be appended straight to a directory path.
		if ( GameData.m_bEnglish ) {
			fileName = "/gameimage_en.png";
		}
		else {
			fileName = "/gameimage_jp.png";
		}
		return fileName;
	}


	public void SendSNS_Clear( int nAreaID, int nMapID, int nMapLevel, bool bEasy )
	{
		string str;

		str =  "｢" + AreaInfoTable.GetMapName( nAreaID, nMapID ) + "｣ ";

		// Easy takes precedence over the level number. Level 0 reads as normal, and any other
		// level appends its number to the challenge word, so level 3 gives the challenge word
		// followed by "3".
		if ( bEasy ) {
			str += Strs.GetWord( WORD_ID.word_level_easy );
		}
		else if ( nMapLevel == 0 ) {
			str += Strs.GetWord( WORD_ID.word_level_normal );
		}
		else {
			str += Strs.GetWord( WORD_ID.word_level_challenge ) + nMapLevel;
		}

		str += Strs.GetWord( WORD_ID.word_clear );
		str += Strs.GetMesStr( MESSTR_ID.sns_mes_clear );

		// Only the path is built here. This method does not write the image.
		string imagePath = Application.persistentDataPath + "/capture.png";

		SocialConnector.Share( str, null, imagePath );
	}

	public void SendSNS_GameData() {
		string str = Strs.GetMesStr( MESSTR_ID.sns_mes_recommend );

		string imagePath = Application.persistentDataPath + "/title.png";

		SocialConnector.Share( str, null, imagePath );
	}

	public void OpenPelroliaHP()
	{
		string url = "http://www.studio.example/";
		Application.OpenURL( url );
	}

	public void OpenPelroliaFaceBook()
    {
        string url = "https://www.facebook.com/examplestudio";
        Application.OpenURL( url );
    }

    public void OpenPelroliaBlog()
    {
        string url = "http://d.hatena.ne.jp/examplestudio/";
        Application.OpenURL( url );
    }

    public void OpenPelroliaTwitter()
    {
        string url = "https://twitter.com/examplestudio";
        Application.OpenURL( url );
    }

    public void OpenWebHelpPage()
    {
        string url = "http://www.studio.example/slime/q&a/index.html";
        Application.OpenURL( url );
    }

    public void OpenAlien()
    {
        string url = "https://play.google.com/store/apps/details?id=com.examplestudio.alienabd";
        Application.OpenURL( url );
    }

    void OpenMao()
    {
        string url = "https://play.google.com/store/apps/details?id=com.examplestudio.mao";
        Application.OpenURL( url );
    }

    void OpenAKB()
    {
        string url = "https://play.google.com/store/apps/details?id=com.examplestudio.hand";
        Application.OpenURL( url );
    }

	public void OpenReview()
	{
		string url = "https://play.google.com/store/apps/details?id=com.examplestudio.slime2";
		Application.OpenURL( url );

		// レビュー報酬処理
		if ( !GameData.m_bReviewDone ) {
			GameData.m_bReviewDone = true;
		}
	}
}
