// Stands in for the sharing plug-in (SocialConnector). Nothing is sent: it prints the text, the
// address (when one is given) and the image path it is handed.
using UnityEngine;

public static class SocialConnector
{
	public static void Share( string text, string url, string imagePath )
	{
		string str = "SocialConnector: share \"" + text + "\"";
		if( url != null ){
			str += " url " + url;
		}
		if( imagePath != null ){
			str += " image " + imagePath;
		}
		Debug.Log( str );
	}
}
