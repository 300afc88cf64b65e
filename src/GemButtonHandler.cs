/*
 * Fills one gem button from GameData: SetData looks up its child sprites by name, shows the gem's
 * collected and total part counts, fades the gem picture by progress and colours the digits yellow
 * once the gem is complete. Select forwards this button's gem index to the GemWinHandler that
 * SetData took from the passed object, so SetData has to run first.
 */
using UnityEngine;

public class GemButtonHandler : MonoBehaviour {

		//----------------------------------------------------
		// コンポーネント
		//----------------------------------------------------		
		private GemWinHandler	GemWinComponent;
		
		private UISprite 		GemSpriteSheet;
		private UISprite 		GemSprite;
		private GameObject		NumObj;
			private UISprite		numSprite_c;
			private UISprite		numSprite_s;
			private UISprite		numSprite_m;
		
		//----------------------------------------------------
		// インスタンス
		//----------------------------------------------------		
		private GEM_TYPE	m_nType;
		

	// Use this for initialization
	
	public void SetData(GameObject obj, int nOffs) {
		GemWinComponent = obj.GetComponent< GemWinHandler >();
		
		m_nType = (GEM_TYPE)nOffs;
		int nCnt = GameData.m_nGemStatus[nOffs];
		int nMax = GameData.m_nGemPartsNum[nOffs];
		
		//グロバーなら
		bool	bComp = (nCnt == -1);
		// A status of -1 means complete, so the count is shown as the full total and the picture
		// is drawn opaque.
		if( nCnt == -1 ) nCnt = nMax;
		
		//画像のセット
		GemSpriteSheet = this.transform.Find("SpriteGemSheet").gameObject.GetComponent< UISprite >();
		GemSpriteSheet.spriteName = Strs.GetGemTypeSpriteName(m_nType, false);

		GemSprite = this.transform.Find("SpriteGem").gameObject.GetComponent< UISprite >();
		GemSprite.spriteName = Strs.GetGemTypeSpriteName(m_nType, true);

		// Opacity follows progress, so 2 of 5 parts gives alpha 0.4.
		float alpha = (float)nCnt / (float)nMax;
		GemSprite.color = new Color(1.0f, 1.0f, 1.0f, alpha);
		 
		//数字
		NumObj = this.transform.Find("num").gameObject;
		numSprite_c	= NumObj.transform.Find("num_c").gameObject.GetComponent< UISprite >();
		numSprite_c.spriteName = EtcFunc.GetNumberSpriteName(nCnt, NUMBER_TYPE.battle_page);
		
		numSprite_m	= NumObj.transform.Find("num_m").gameObject.GetComponent< UISprite >();
		numSprite_m.spriteName = EtcFunc.GetNumberSpriteName(nMax, NUMBER_TYPE.battle_page);
		
		numSprite_s	= NumObj.transform.Find("num_s").gameObject.GetComponent< UISprite >();			
		
		if( bComp ){
			numSprite_c.color = Color.yellow;
			numSprite_s.color = Color.yellow;
			numSprite_m.color = Color.yellow;
		}else{
			numSprite_c.color = Color.white;
			numSprite_s.color = Color.white;
			numSprite_m.color = Color.white;
		}
	}
	
	private void Select(){
		GemWinComponent.SetCursor((int)m_nType);
	}

}
