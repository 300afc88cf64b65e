/*
 * Animates a loading icon by stepping its sprite through load1 to load12 every tenth of a second,
 * then wrapping.
 */
using UnityEngine;

public class LoadIconHandler : MonoBehaviour {
	
		private float	fCounter;
		private int		nStep;
		
		public	UISprite	IconSprite;

	void Start () {
		fCounter	= 0.0f;
		nStep		= 1;
	}

	void Update () {
		fCounter += Time.deltaTime;
		if( fCounter > 0.1f )
		{
			fCounter = 0.0f;
			
			nStep += 1;
			if( nStep > 12 ){
				nStep = 1;
			}
			IconSprite.spriteName = "load"+nStep;
		}
	}
}
