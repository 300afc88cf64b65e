/*
 * Drives the in-app shop screen: it shows owned item counts, shows or refuses purchase requests
 * and applies purchased or restored items to GameData. Open fills the localized labels, resets the
 * two-page item strip to its first page and starts the AndroidBilling component's init process
 * with this GameObject. The Push methods check holding limits before calling StartBuyProcess.
 * ExecBuy and RestoreItem add items, set the ad-off flag read by SettingWinHandler and redraw the
 * counts. Arrow buttons slide the strip between its two pages, with Update easing its X position
 * each frame. PushBackButton returns to a screen chosen by the mode given to Open.
 */
using UnityEngine;

//------------------------------------
// UI操作ハンドラ
//------------------------------------
public class ShopHandler : MonoBehaviour
{
	//----------------------------
	// 操作するオブジェクト
	//----------------------------
	MainFlow				MainFlowComponent;
	/// <summary>
	/// The return destination chosen in Open: 1 returns to the unit window, 2 to unit selection, 3
	/// to the result screen, and any other value to the title menu.
	/// </summary>
	private int				m_nMode;
	public GameObject		prime31Object;
	public GameObject		LoadIcon;
	public GameObject		RestoreButton_s;
	public GameObject		RestoreButton_x;
	public GameObject		DebugButton_a;
	public GameObject		DebugButton_b;

	/// <summary>
	/// Fetched from prime31Object in Prepare. Open, every purchase button and _OnApplicationPause
	/// rely on it.
	/// </summary>
	private AndroidBilling	AndroidBillingComponent;

	public UISprite			ItemPotionNum_0;
	public UISprite			ItemPotionNum_1;
	public UISprite			ItemSallyNum_0;
	public UISprite			ItemSallyNum_1;
	public UISprite			ItemSlimeBoxNum;

	public UILabel			ItemName_p;
	public UILabel			ItemNumTitle_p;
	public UILabel			ItemExp_p;
	public UILabel			ItemTitle_p0;
	public UILabel			ItemTitle_p1;
	public UILabel			ItemTitle_p2;
	public UILabel			ItemPrice_p0;
	public UILabel			ItemPrice_p1;
	public UILabel			ItemPrice_p2;

	public UILabel			ItemName_s;
	public UILabel			ItemNumTitle_s;
	public UILabel			ItemExp_s;
	public UILabel			ItemTitle_s;
	public UILabel			ItemPrice_s;

	public UILabel			ItemName_a;
	public UILabel			ItemNumTitle_a;
	public UILabel			ItemExp_a;
	public UILabel			ItemTitle_a;
	public UILabel			ItemPrice_a;
	public UILabel			ItemTitle_res;

	public UILabel			ItemName_x;
	public UILabel			ItemNumTitle_x;
	public UILabel			ItemExp_x;
	public UILabel			ItemTitle_x;
	public UILabel			ItemPrice_x;
	public UILabel			ItemTitle_x_res;

	public UILabel			LabelTitle;
	public UILabel			LabelBtnBack;

	public GameObject		ShopItemObj;
	/// <summary>
	/// Index of the visible page of the item strip: 0 or 1. The arrow handlers keep it in that
	/// range.
	/// </summary>
	int						m_nCurrentOffs;
	public GameObject		ArrowLObj;
	public GameObject		ArrowRObj;

	//-------------------------------------------------------
	// 開始時処理
	//-------------------------------------------------------
	public void Prepare(GameObject obj)
	{
		MainFlowComponent	= obj.GetComponent<MainFlow>();

		gameObject.SetActive(false);

		// Prepare must run before Open, since Open calls StartInitProcess on this component.
		AndroidBillingComponent = prime31Object.GetComponent<AndroidBilling>();

		// 自動ﾌｫﾝﾄ設定関数
		float fScale	= EtcFunc.GetOptimizedFontScale(2.26f);
		Vector3 vScale	= new Vector3(fScale, fScale, 1.0f);
		ItemNumTitle_p.transform.localScale	= vScale;
		ItemExp_p.transform.localScale		= vScale;
		ItemTitle_p0.transform.localScale	= vScale;
		ItemTitle_p1.transform.localScale	= vScale;
		ItemTitle_p2.transform.localScale	= vScale;
		ItemPrice_p0.transform.localScale	= vScale;
		ItemPrice_p1.transform.localScale	= vScale;
		ItemPrice_p2.transform.localScale	= vScale;

		ItemNumTitle_s.transform.localScale	= vScale;
		ItemExp_s.transform.localScale		= vScale;
		ItemTitle_s.transform.localScale	= vScale;
		ItemPrice_s.transform.localScale	= vScale;

		ItemNumTitle_a.transform.localScale	= vScale;
		ItemExp_a.transform.localScale		= vScale;
		ItemTitle_a.transform.localScale	= vScale;
		ItemPrice_a.transform.localScale	= vScale;
		ItemTitle_res.transform.localScale	= vScale;

		ItemNumTitle_x.transform.localScale	= vScale;
		ItemExp_x.transform.localScale		= vScale;
		ItemTitle_x.transform.localScale	= vScale;
		ItemPrice_x.transform.localScale	= vScale;
		ItemTitle_x_res.transform.localScale= vScale;

	}

	//-------------------------------------------------------
	// 操作オブジェクトを隠す/表示する.
	//-------------------------------------------------------
	private void SetDisp()
	{
		// ポーション
		int	nItemNum	= GameData.GetItemNum(ITEM_TYPE.potion);
		// Counts of two digits use both sprites: 47 gives (47/10)%10 = 4 and 47%10 = 7. Below 10
		// only the first sprite is used and the second is hidden.
		if(nItemNum >= 10)
		{
			ItemPotionNum_0.spriteName	= EtcFunc.GetNumberSpriteName((nItemNum/10)%10, NUMBER_TYPE.menu_24);
			ItemPotionNum_1.spriteName	= EtcFunc.GetNumberSpriteName((nItemNum/1)%10, NUMBER_TYPE.menu_24);
			ItemPotionNum_1.gameObject.SetActive(true);
		}
		else
		{
			ItemPotionNum_0.spriteName	= EtcFunc.GetNumberSpriteName(nItemNum, NUMBER_TYPE.menu_24);
			ItemPotionNum_1.gameObject.SetActive(false);
		}

		// サリープラス
		nItemNum	= GameData.GetItemNum(ITEM_TYPE.sallyplus);
		if(nItemNum >= 10)
		{
			ItemSallyNum_0.spriteName= EtcFunc.GetNumberSpriteName((nItemNum/10)%10, NUMBER_TYPE.menu_24);
			ItemSallyNum_1.spriteName= EtcFunc.GetNumberSpriteName((nItemNum/1)%10, NUMBER_TYPE.menu_24);
			ItemSallyNum_1.gameObject.SetActive(true);
		}
		else
		{
			ItemSallyNum_0.spriteName= EtcFunc.GetNumberSpriteName( nItemNum, NUMBER_TYPE.menu_24);
			ItemSallyNum_1.gameObject.SetActive(false);
		}

		// ｽﾗｲﾑﾎﾞｯｸｽ
		nItemNum	= GameData.GetItemNum(ITEM_TYPE.slimebox);
		// Slime boxes are capped at 2 by PushBuy_a0, so a single digit sprite suffices.
		ItemSlimeBoxNum.spriteName	= EtcFunc.GetNumberSpriteName(nItemNum, NUMBER_TYPE.menu_24);

		// パワーストーン
		nItemNum	= GameData.GetItemNum(ITEM_TYPE.powerstone);
		// Power stones are shown as an owned or not-owned caption instead of digits, since
		// PushBuy_x0 allows only one.
		if(nItemNum == 0)
		{
			ItemNumTitle_x.text	= Strs.GetWord(WORD_ID.word_not_have);
		}
		else 
		{
			ItemNumTitle_x.text	= Strs.GetWord(WORD_ID.word_have);
		}
	}
	
	public void Open(int mode)
	{
		MainFlowComponent.nTitleMode	= TITLE_MODE.shop;

		// The restore and debug buttons start hidden every time the shop opens.
		RestoreButton_s.SetActive(false);
		RestoreButton_x.SetActive(false);
		DebugButton_a.SetActive(false);
		DebugButton_b.SetActive(false);

		LabelTitle.text		= Strs.GetWord(WORD_ID.word_menu_shop);
		LabelBtnBack.text	= Strs.GetWord(WORD_ID.word_back);

		ItemName_p.text	= Strs.GetItemTypeName(ITEM_TYPE.potion);
		ItemNumTitle_p.text	= Strs.GetWord(WORD_ID.word_shop_have);
		ItemExp_p.text	= Strs.GetItemExpStr(ITEM_TYPE.potion);
		ItemTitle_p0.text	= Strs.GetWord(WORD_ID.word_shop_potion5);
		ItemTitle_p1.text	= Strs.GetWord(WORD_ID.word_shop_potion15);
		ItemTitle_p2.text	= Strs.GetWord(WORD_ID.word_shop_potion30);

		ItemName_s.text	= Strs.GetItemTypeName(ITEM_TYPE.sallyplus);
		ItemNumTitle_s.text	= Strs.GetWord(WORD_ID.word_shop_have);
		ItemExp_s.text	= Strs.GetItemExpStr(ITEM_TYPE.sallyplus);
		ItemTitle_s.text	= Strs.GetWord(WORD_ID.word_shop_sally3);

		ItemName_a.text	= Strs.GetItemTypeName(ITEM_TYPE.slimebox);
		ItemNumTitle_a.text	= Strs.GetWord(WORD_ID.word_shop_have);
		ItemExp_a.text	= Strs.GetItemExpStr(ITEM_TYPE.slimebox);
		ItemTitle_a.text	= Strs.GetWord(WORD_ID.word_shop_box1);
		ItemTitle_res.text	= Strs.GetWord(WORD_ID.word_shop_restore);

		ItemName_x.text	= Strs.GetItemTypeName(ITEM_TYPE.powerstone);
		ItemExp_x.text	= Strs.GetItemExpStr(ITEM_TYPE.powerstone);
		ItemTitle_x.text	= Strs.GetWord(WORD_ID.word_shop_powerstone);
		ItemTitle_x_res.text	= Strs.GetWord(WORD_ID.word_shop_restore);

		m_nMode	= mode;
		SetDisp();

		// Each Open returns to the first page without animation: offset 0, arrows updated,
		// scrolling stopped and the strip snapped to X = 0.
		m_nCurrentOffs	= 0;
		DispArrow();

		m_bScroll		= false;
		ShopItemObj.transform.SetLocalPositionX(0.0f);

		gameObject.SetActive(true);

		// Billing initialization starts only after the screen is active, and receives this
		// GameObject.
		AndroidBillingComponent.StartInitProcess(gameObject);
	}
	
	public void DispInitFail()
	{
		MainFlowComponent.OpenMesWin(Strs.GetMesStr(MESSTR_ID.shop_error), 0);
	}

	public void DispRestoreFail()
	{
		MainFlowComponent.OpenMesWin(Strs.GetMesStr(MESSTR_ID.shop_error), 0);
	}

	public void DispPauseWarning()
	{
		MainFlowComponent.OpenMesWin(Strs.GetMesStr(MESSTR_ID.android_buy_warning), 
										2);
	}
	
	public void DispLoadIcon(bool bActive)
	{
		LoadIcon.SetActive(bActive);
	}

	/// <summary>
	/// Fills all six price labels with fixed yen strings.
	/// </summary>
	public void SetDummyPrice()
	{
		ItemPrice_p0.GetComponent<UILabel>().text	= "100円";
		ItemPrice_p1.GetComponent<UILabel>().text	= "200円";
		ItemPrice_p2.GetComponent<UILabel>().text	= "300円";
		ItemPrice_s.GetComponent<UILabel>().text	= "100円";
		ItemPrice_a.GetComponent<UILabel>().text	= "200円";
		ItemPrice_x.GetComponent<UILabel>().text	= "500円";
	}

	/// <summary>
	/// offs selects a price label: 0 to 2 are the potion packs, 3 is the sally pack, 4 and 5 share
	/// the slime box label, and 6 is the power stone. Any other value is ignored.
	/// </summary>
	public void SetPriceString( int offs, string str )
	{
		switch( offs ) {
		case 0:
			ItemPrice_p0.GetComponent<UILabel>().text	= str;
			break;
		case 1:
			ItemPrice_p1.GetComponent<UILabel>().text	= str;
			break;
		case 2:
			ItemPrice_p2.GetComponent<UILabel>().text	= str;
			break;
		case 3:
			ItemPrice_s.GetComponent<UILabel>().text	= str;
			break;
		case 4:
			// オフ式スライムボックスを持っていない場合はオン式の値段を表示
			if(GameData.GetItemNum(ITEM_TYPE.slimebox) == 0) {
				ItemPrice_a.GetComponent<UILabel>().text	= str;
			}
			break;
		case 5:
			// オフ式スライムボックスを1つ所持(もう1つ購入可能)している場合はオフ式の値段を表示
			if(GameData.GetItemNum(ITEM_TYPE.slimebox) >= 1) {
				ItemPrice_a.GetComponent<UILabel>().text	= str;
			}
			break;
		case 6:
			ItemPrice_x.GetComponent<UILabel>().text	= str;
			break;
		default:
			break;
		}
	}

	private	void PushBuy_p0()
	{
		// ボタンの状態表示をリセット
		gameObject.GetComponent<ButtonColor>().ResetButtonColor();

		// Each pack is refused when it would bring the count to 100 or more. For the 5-pack, 95 +
		// 5 = 100 is refused and 94 + 5 = 99 is allowed. The same holds for the 15-pack at 85, the
		// 30-pack at 70 and the 3-pack sally at 97.
		if(GameData.GetItemNum(ITEM_TYPE.potion) >= 95)
		{
			MainFlowComponent.OpenMesWin(Strs.GetMesStr(MESSTR_ID.item_full), 0);
		}
		else 
		{
			AndroidBillingComponent.StartBuyProcess(gameObject, SHOPITEM.potion_5);
		}
	}
	
	private	void PushBuy_p1()
	{
		// ボタンの状態表示をリセット
		gameObject.GetComponent<ButtonColor>().ResetButtonColor();

		if(GameData.GetItemNum(ITEM_TYPE.potion) >= 85)
		{
			MainFlowComponent.OpenMesWin(Strs.GetMesStr(MESSTR_ID.item_full), 0);
		}
		else 
		{
			AndroidBillingComponent.StartBuyProcess(gameObject, SHOPITEM.potion_15);
		}
	}
	
	private	void PushBuy_p2()
	{
		// ボタンの状態表示をリセット
		gameObject.GetComponent<ButtonColor>().ResetButtonColor();

		if(GameData.GetItemNum(ITEM_TYPE.potion) >= 70)
		{
			MainFlowComponent.OpenMesWin(Strs.GetMesStr(MESSTR_ID.item_full), 0);
		}
		else 
		{
			AndroidBillingComponent.StartBuyProcess(gameObject, SHOPITEM.potion_30);
		}
	}
	
	private	void PushBuy_s0()
	{
		// ボタンの状態表示をリセット
		gameObject.GetComponent<ButtonColor>().ResetButtonColor();

		if(GameData.GetItemNum(ITEM_TYPE.sallyplus) >= 97)
		{
			MainFlowComponent.OpenMesWin(Strs.GetMesStr(MESSTR_ID.item_full), 0);
		}
		else 
		{
			AndroidBillingComponent.StartBuyProcess(gameObject, SHOPITEM.sally_3);
		}
	}
	
	private	void PushBuy_a0()
	{
		// ボタンの状態表示をリセット
		gameObject.GetComponent<ButtonColor>().ResetButtonColor();

		int		nNum	= GameData.GetItemNum(ITEM_TYPE.slimebox);
		// At most two slime boxes can be held. The product requested depends on the current count,
		// 0 or 1.
		if(nNum >= 2) {
			MainFlowComponent.OpenMesWin(Strs.GetMesStr(MESSTR_ID.item_full), 0);
		} else {
			SHOPITEM	item;
			// 所持数によって課金情報を変える
			if(nNum == 0) {
				item	= SHOPITEM.tic_slimebox_1;
			} else {
				item	= SHOPITEM.tic_slimebox_2;
			}

			AndroidBillingComponent.StartBuyProcess(gameObject, item);
		}
	}

	/// <summary>
	/// Requests the first or second slime box product directly, with no holding check, through
	/// buttons that Open hides.
	/// </summary>
	private void PushBuy_debug_a()
	{
		gameObject.GetComponent<ButtonColor>().ResetButtonColor();

		SHOPITEM	item	= SHOPITEM.tic_slimebox_1;

		AndroidBillingComponent.StartBuyProcess(gameObject, item);
	}

	private void PushBuy_debug_b()
	{
		gameObject.GetComponent<ButtonColor>().ResetButtonColor();

		SHOPITEM	item	= SHOPITEM.tic_slimebox_2;

		AndroidBillingComponent.StartBuyProcess(gameObject, item);
	}
	
	private	void PushBuy_x0()
	{
		// ボタンの状態表示をリセット
		gameObject.GetComponent<ButtonColor>().ResetButtonColor();

		int		nNum	= GameData.GetItemNum(ITEM_TYPE.powerstone);
		// Only one power stone can be owned. A second attempt shows the already-bought message
		// instead of starting a purchase.
		if(nNum >= 1) {
			MainFlowComponent.OpenMesWin(Strs.GetMesStr(MESSTR_ID.already_buy), 0);
		} else {
			AndroidBillingComponent.StartBuyProcess(gameObject, SHOPITEM.powerstone);
		}
	}

	/// <summary>
	/// Credits a completed purchase. It adds the items, picks the message, sets the ad-off flag and
	/// redraws the counts.
	/// </summary>
	public void ExecBuy(SHOPITEM shopItem)
	{
		MESSTR_ID	strID		= MESSTR_ID.buy_p0;
		int			nAddQuestt	= 0;

		switch(shopItem)
		{
			case SHOPITEM.potion_5:
				GameData.AddItem(ITEM_TYPE.potion, 5);
				strID			= MESSTR_ID.buy_p0;
				break;

			case SHOPITEM.potion_15:
				GameData.AddItem(ITEM_TYPE.potion, 15);
				strID			= MESSTR_ID.buy_p1;
				break;

			case SHOPITEM.potion_30:
				GameData.AddItem(ITEM_TYPE.potion, 30);
				strID			= MESSTR_ID.buy_p2;
				break;

			case SHOPITEM.sally_3:
				GameData.AddItem(ITEM_TYPE.sallyplus, 3);
				strID			= MESSTR_ID.buy_s0;
				break;

			case SHOPITEM.tic_slimebox_1:
				GameData.AddItem(ITEM_TYPE.slimebox, 1);
				// The message is chosen from the count after adding. Going from 0 to 1 box gives
				// buy_a0_1, and reaching 2 gives buy_a0_2. Both slime box products behave the same
				// here.
				if(GameData.GetItemNum(ITEM_TYPE.slimebox) == 1)
				{
					strID		= MESSTR_ID.buy_a0_1;
				}else{
					strID		= MESSTR_ID.buy_a0_2;
				}
				nAddQuestt		= 1;
				break;

			case SHOPITEM.tic_slimebox_2:
				GameData.AddItem(ITEM_TYPE.slimebox, 1);
				if(GameData.GetItemNum(ITEM_TYPE.slimebox) == 1)
				{
					strID		= MESSTR_ID.buy_a0_1;
				}else{
					strID		= MESSTR_ID.buy_a0_2;
				}
				nAddQuestt		= 1;
				break;

			case SHOPITEM.powerstone:
				GameData.AddItem(ITEM_TYPE.powerstone, 1);
				strID			= MESSTR_ID.buy_x0;
				break;
		}
		// nAddQuestt is 1 only for slime box purchases and 0 otherwise. It is passed as
		// OpenMesWin's second argument.
		MainFlowComponent.OpenMesWin(Strs.GetMesStr( strID ), nAddQuestt);

		// 有料課金ﾌﾗｸﾞを立てる
		GameData.m_bEnabelAdOff	= true;

		SetDisp();
	}

	private void PushRestore()
	{
		// ボタンの状態表示をリセット
		gameObject.GetComponent<ButtonColor>().ResetButtonColor();
	}

	/// <summary>
	/// Restores a past purchase only if the current count is below what the product grants.
	/// tic_slimebox_2 raises the count to 2, for example from 1 to 2, while tic_slimebox_1 only
	/// restores from 0 to 1. Nothing changes when the count is already high enough.
	/// </summary>
	public void RestoreItem( SHOPITEM item, bool bDispMes )
	{
		Debug.Log( "RestoreItem:" + item );

		int			nItemNum;
		bool		bRes	= false;

		switch(item)
		{
			case SHOPITEM.tic_slimebox_1:
				// スライムボックスがなかったら復元する（1個のみ）
				nItemNum	= GameData.GetItemNum(ITEM_TYPE.slimebox);
				if(nItemNum < 1)
				{
					GameData.RestoreItemNum( ITEM_TYPE.slimebox, 1);
					bRes		= true;
				}
				break;
			case SHOPITEM.tic_slimebox_2:
				// スライムボックスがなかったら復元する（2個に）
				nItemNum	= GameData.GetItemNum(ITEM_TYPE.slimebox);
				if(nItemNum < 2)
				{
					GameData.RestoreItemNum( ITEM_TYPE.slimebox, 2);
					bRes		= true;
				}
				break;

			case SHOPITEM.powerstone:
				// パワーストーンがなかったら復元する（1個のみ）
				nItemNum	= GameData.GetItemNum(ITEM_TYPE.powerstone);
				if(nItemNum < 1)
				{
					GameData.RestoreItemNum( ITEM_TYPE.powerstone, 1);
					bRes		= true;
				}
				break;
		}

		if(bRes)
		{
			// 有料課金ﾌﾗｸﾞを立てる
			GameData.m_bEnabelAdOff	= true;

			SetDisp();

			if(bDispMes)
			{
				// The restore notice is skipped while a general window is already open, and also
				// when bDispMes is false. The items are restored either way.
				if(!MainFlowComponent.IsGenWinOpen())
				{
					MainFlowComponent.OpenMesWin(Strs.GetMesStr( MESSTR_ID.restore_item ), 0);
				}
			}
		}
	}

	//-------------------------------------------------------
	// 閉じる
	//-------------------------------------------------------
	public void Close()
	{
		// 非表示に
		gameObject.SetActive(false);
	}

	private void DispArrow()
	{
		// Only one arrow shows at a time: right on page 0, left on page 1.
		ArrowLObj.SetActive(m_nCurrentOffs == 1);
		ArrowRObj.SetActive(m_nCurrentOffs == 0);
	}

	public void PushArrowL()
	{
		if(m_nCurrentOffs == 0)
		{
			return;
		}

		StartInfoScroll(true);
	}

	public void PushArrowR()
	{
		if(m_nCurrentOffs == 1)
		{
			return;
		}

		StartInfoScroll(false);
	}

	private	bool	m_bScroll;
	float			m_fTargetX;

	private void StartInfoScroll(bool bLeft)
	{
		AudioHandler.se.PlayOneShot( SEID.click, 1.0f );

		if(bLeft)
		{
			m_nCurrentOffs	-= 1;
		}
		else
		{
			m_nCurrentOffs	+= 1;
		}

		DispArrow();

		m_bScroll		= true;

		// Page 0 rests at X = 0 and page 1 at X = -280. Update eases toward this target while
		// m_bScroll is set.
		m_fTargetX		= (m_nCurrentOffs == 0) ? 0.0f : -280.0f;
	}

	public	void _OnApplicationPause(bool bPause)
	{
		if(bPause == false)
		{
			// On resume, a spinner that is still visible is removed and the billing component's
			// busy state is reset, so the screen does not stay locked.
			if(LoadIcon.activeInHierarchy == true)
			{
				// スピナを閉じる
				DispLoadIcon(false);
				AndroidBillingComponent.ResetBusy();
			}
		}
	}

	//-------------------------------------------------------
	// バックボタンを押した時の処理
	//-------------------------------------------------------
	public void PushBackButton()
	{
		// While the load icon is visible the back button is ignored.
		if(LoadIcon.activeInHierarchy == true)
		{
			return;
		}

		AudioHandler.se.PlayOneShot(SEID.cancel, 1.0f);

		// ボタンの状態表示をリセット
		gameObject.GetComponent<ButtonColor>().ResetButtonColor();

		Close();
		if(m_nMode == 1) {
			MainFlowComponent.Return2UnitWin();
		} else if(m_nMode == 2) {
			MainFlowComponent.Return2UnitSel();
		} else if(m_nMode == 3) {
			MainFlowComponent.Return2ResultFromShop();
		} else {
			MainFlowComponent.OpenTitleMenu();
		}
	}
	private void Update()
	{
		if(m_bScroll)
		{
			Vector3 v = ShopItemObj.transform.localPosition;
			// SmoothFloat moves X a step toward m_fTargetX each frame. Scrolling ends when
			// EtcFunc.bSmoothFloatEnd reports completion after that call.
			v.x = EtcFunc.SmoothFloat(v.x, m_fTargetX, 0.825f, 2.0f);
			ShopItemObj.transform.SetLocalPositionX(v.x);

			if(EtcFunc.bSmoothFloatEnd)
			{
				m_bScroll	= false;
			}
		}
	}
}
