/*
 * Caches the SeController and BgmController found on the scene objects SeHandler and BgmHandler in
 * static fields.
 */
using UnityEngine;

public static class AudioHandler
{
	public static BgmController bgm;
	public static SeController se;

	public static void Prepare ()
	{
		GameObject obj;
		
		obj = GameObject.Find ("SeHandler");
		se = obj.GetComponent<SeController> ();

		obj = GameObject.Find ("BgmHandler");
		bgm = obj.GetComponent<BgmController> ();
	}
}
