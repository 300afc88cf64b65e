/*
 * Runs the yes/no confirmation window for using an item. Awake caches the child objects by name;
 * Open fills the title, description, held count and icon for the chosen type and remembers that
 * type; ConfirmYes hands it to MainFlow and then hides the window, while ConfirmNo only hides it.
 */
using UnityEngine;

public class ItemUseWinHandler : MonoBehaviour {

		//----------------------------------------------------
		// コンポーネント
		//----------------------------------------------------
		private GameObject		labelTitle;
		private GameObject		labelExp;
		private GameObject		labelNum;
		private GameObject		iconSprite;
		
		public	GameObject		MainFlowObject;
		
		//----------------------------------------------------
		// インスタンス
		//----------------------------------------------------
		private ITEM_TYPE	m_nItemType;	//使用するアイテムの種類

	void Awake(){
		labelTitle		= this.transform.Find("LabelTitle").gameObject;
		labelExp		= this.transform.Find("LabelExp").gameObject;
		labelNum		= this.transform.Find("LabelNum").gameObject;
		iconSprite		= this.transform.Find("Icon").gameObject;		
	}

	public void Open (ITEM_TYPE type) {
		m_nItemType = type;
		
		//フォントの大きさは個数の影響を受けるので調整
		float fFontScale = EtcFunc.GetOptimizedFontScale(3.01f);	//初期サイズは048
		Vector3 vFontScale = new Vector3(fFontScale, fFontScale, 1.0f);
		labelTitle.transform.localScale	= vFontScale;
		
		fFontScale = EtcFunc.GetOptimizedFontScale(2.26f);	//初期サイズは036
		vFontScale = new Vector3(fFontScale, fFontScale, 1.0f);
		labelExp.transform.localScale	= vFontScale;
		labelNum.transform.localScale	= vFontScale;
		
		//「[ITEM_NAME]を使いますか？」
		if( GameData.m_bEnglish ){
			// English puts the confirmation phrase before the item name and adds a question mark;
			// Japanese puts the name first.
			labelTitle.GetComponent< UILabel >().text = Strs.GetMesStr(MESSTR_ID.confirm_use)+Strs.GetItemTypeName(type) + "?";
			
		}else{
			labelTitle.GetComponent< UILabel >().text = Strs.GetItemTypeName(type)+Strs.GetMesStr(MESSTR_ID.confirm_use);
		}
		
		//説明
		labelExp.GetComponent< UILabel >().text = Strs.GetItemExpStr(type);
		
		//アイテムの個数
		labelNum.GetComponent< UILabel >().text = "x"+GameData.GetItemNum(type);
		
		//アイテム画像
		iconSprite.GetComponent< UISprite >().spriteName = Strs.GetItemTypeSpriteName(type);
	}
	
	void ConfirmYes(GameObject _obj)
	{
		MainFlow mf = MainFlowObject.GetComponent< MainFlow >();
		// Only potion and sallyplus have an action; any other type just closes the window.
		switch( m_nItemType ){
		case ITEM_TYPE.potion:		mf.UsePotion();		break;
		case ITEM_TYPE.sallyplus:	mf.UseSallyPlus();	break;
		
		default:	break;
		}
		
		this.gameObject.GetComponent< ButtonColor >().ResetButtonColor();
		this.gameObject.SetActive( false );
	}
	
	void ConfirmNo(GameObject _obj)
	{
		this.gameObject.GetComponent< ButtonColor >().ResetButtonColor();
		this.gameObject.SetActive( false );
	}
	
}
