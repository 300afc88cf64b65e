/*
 * Shows one unit's details in a window of five pages: HP, attack/defence, status effect,
 * experience text and slime or possession data. Pages 2 and 4 exist only for some units. Prepare
 * scales the labels to the font once. SetContents fills every page from a UnitData, records the
 * unit's offset and which optional pages exist, then opens on the HP page. ChangePage cycles
 * through the pages and skips absent ones, and SetPageInfo numbers the pages so that skipped ones
 * are not counted. Every number is drawn as one sprite per digit through
 * EtcFunc.GetNumberSpriteName.
 */
using UnityEngine;

public class StatusWinHandler : MonoBehaviour
{
    /// <summary>
    /// Page index 0 to 4: 0 HP, 1 AT/DF, 2 status, 3 experience, 4 slime. It is written only by
    /// SetCurrentPage and read by ChangePage and SetPageInfo.
    /// </summary>
    private int m_nCurrentPageNo;       //現在表示しているページ
	/// <summary>
	/// myOffs of the unit last shown by SetContents; RefreshHP compares against it so updates for
	/// other units are ignored.
	/// </summary>
	private int m_nUnitOffs;			//開いているユニット

	public GameObject	SW_PageHP;
	public GameObject	SW_PageATDF;
	public GameObject	SW_PageStatus;
	public GameObject	SW_PageExp;
	public GameObject	SW_PageSlime;

	public GameObject	SW_UnitSpriteObj;				//ユニット画像表示部分のオブジェクト
	public UISprite		SW_CharaSprite;					//ユニットスプライト
	public UISprite		SW_StatusSprite;				//状態異常のアイコン用スプライト
	public UISprite		SW_LevelNum_0;					//レベル表記スプライト
	public UISprite		SW_LevelNum_1;					//レベル表記スプライト（二桁用）

	public UISprite		SpritePageSheet;
	public UISprite		SpritePageNo;
	public UISprite		SpritePageNum;

	public UILabel		SW_LabelName;					//名前ラベル

	//HP関連
	public UISprite		SW_HPNumSprite_C1;				//現在HP表示用スプライト
	public UISprite		SW_HPNumSprite_C2;				//現在HP表示用スプライト
	public UISprite		SW_HPNumSprite_C3;				//現在HP表示用スプライト

	public UISprite		SW_HPNumSprite_M1;				//最大HP表示用スプライト
	public UISprite		SW_HPNumSprite_M2;				//最大HP表示用スプライト
	public UISprite		SW_HPNumSprite_M3;				//最大HP表示用スプライト

	public GameObject	SW_HPHideBar;					//HPバー隠し用オブジェクト

	/// <summary>
	/// Fraction of the bar that full HP covers; Awake sets it to 1 and SetHP multiplies the HP
	/// ratio by it.
	/// </summary>
	private float		SW_HPBarLenBase;				//最大HP表示時のHPバーの長さ

	//ユニット基本情報
	public UISprite		SW_AttrSprite;					//属性アイコン用スプライト
	public UISprite		SW_AttackTypeSprite;			//攻撃タイプアイコン用スプライト
	public UISprite		SW_AttackNumSprite;				//攻撃回数用スプライト
	public UISprite		SW_ReachNumSprite;				//リーチ用スプライト
	public UISprite		SW_MoveNumSprite;				//移動力用スプライト
	public UISprite		SW_GenderSprite;				//性別アイコン用スプライト

	//攻防情報
	public UILabel		SW_LabelAT;						//ATの文字部分のラベル
	public GameObject	SW_ATParam;
	public UISprite		SW_ATNumSprite_1;               //ATの値の数字スプライト
	public UISprite		SW_ATNumSprite_2;
	public UISprite		SW_ATNumSprite_3;
	public GameObject	SW_ATAMObj;						//ATアラウンドメイトアイコン
	public UISprite		SW_ATAMNum_0;                   //ATAMの値の数字スプライト
	public UISprite		SW_ATAMNum_1;                   
	public UISprite		SW_ATAMNum_2;                   
	public UILabel		SW_LabelDF;						//DFの文字部分のラベル
	public GameObject	SW_DFParam;
	public UISprite		SW_DFNumSprite_1;               //DFの値の数字スプライト
	public UISprite		SW_DFNumSprite_2;
	public UISprite		SW_DFNumSprite_3;
	public GameObject	SW_DFAMObj;						//DFアラウンドメイトアイコン
	public UISprite		SW_DFAMNum_0;                   //DFAMの値の数字スプライト
	public UISprite		SW_DFAMNum_1;
	public UISprite		SW_DFAMNum_2;

	public GameObject	SW_OccupyNumObj;				//支配率情報
	public UILabel		SW_LabelOccupy;
	public GameObject	SW_OccupyParam;
	public UISprite		SW_OccupyNumSprite_1;			//支配率の数字スプライト
	public UISprite		SW_OccupyNumSprite_2;
	public UISprite		SW_OccupyNumSprite_3;
	public UISprite		SW_OccupyNumSprite_p;			//支配率の%スプライト
	public GameObject	SW_OccupyNGLabel;				//支配不可ユニットでの表示用ラベル

	public GameObject	SW_RareRankObj;					//レアランク情報
	public UILabel		SW_LabelRareRank;               //レアランクラベル
	public UISprite		SW_RareRankSprite;              //レアランク数字スプライト

	//撃破経験値情報
	public UILabel		SW_LabelExp;					//撃破経験値のラベル

	//状態異常情報
	public UILabel		SW_LabelStatus;					//状態異常ラベル
	public UILabel		SW_LabelStatusTurn;				//状態異常ターン数ラベル

	//スライムデータ
	public UISprite		SW_SlimeSprite;					//スライムの画像スプライト
	public UILabel		SW_LabelSlimeExp;				//撃破経験値のラベル

	/// <summary>
	/// Set by SetStatusInfo; when false, ChangePage skips page 2 and SetPageInfo leaves it out of
	/// the count.
	/// </summary>
	private bool		m_bExistStatusPage;				//状態異常ページの有無		
	/// <summary>
	/// Set by SetContents; when false, page 4 is skipped and not counted, the same way as page 2.
	/// </summary>
	private bool		m_bExistSlimePage;				//スライムデータページの有無

	/// <summary>
	/// The window starts hidden and only appears through SetContents or SetDisp(true).
	/// </summary>
	private void Awake()
	{
		SW_HPBarLenBase = 1.0f;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Scales the page indicator and the text labels by the optimized font scale. The indicator's
	/// digit sprites are also moved by the same factor so their spacing grows with them.
	/// </summary>
	public void Prepare()
	{
		float scale = EtcFunc.GetOptimizedFontScale(1.67f);
		Vector3 scalevec = new Vector3(scale, scale, 1.0f);

		SpritePageSheet.gameObject.transform.localScale = scalevec;
		SpritePageNo.gameObject.transform.localScale = scalevec;
		SpritePageNum.gameObject.transform.localScale = scalevec;

		SpritePageNo.gameObject.transform.SetLocalPositionX(47.0f * scale);
		SpritePageNum.gameObject.transform.SetLocalPositionX(67.0f * scale);

		//---

		scale = EtcFunc.GetOptimizedFontScale(2.26f);
		scalevec = new Vector3(scale, scale, 1.0f);

		SW_LabelName.gameObject.transform.localScale = scalevec;
		SW_LabelAT.gameObject.transform.localScale = scalevec;
		SW_LabelDF.gameObject.transform.localScale = scalevec;
		SW_LabelOccupy.gameObject.transform.localScale = scalevec;
		SW_OccupyNGLabel.transform.localScale = scalevec;
		SW_LabelRareRank.gameObject.transform.localScale = scalevec;
		SW_LabelExp.gameObject.transform.localScale = scalevec;
		SW_LabelSlimeExp.gameObject.transform.localScale = scalevec;
		SW_LabelStatus.gameObject.transform.localScale = scalevec;
		SW_LabelStatusTurn.gameObject.transform.localScale = scalevec;

		// The wrap width is divided by the scale so that the drawn width stays near 191 units:
		// scale 2 gives 95.5, rounded up to 96, which draws as 192.
		float basewidth = 191 / scale;

		SW_LabelExp.GetComponent<UIWidget>().width = Mathf.CeilToInt(basewidth);
		SW_LabelSlimeExp.GetComponent<UIWidget>().width = Mathf.CeilToInt(basewidth);
		SW_LabelStatus.GetComponent<UIWidget>().width = Mathf.CeilToInt(basewidth);
		SW_LabelStatusTurn.GetComponent<UIWidget>().width = Mathf.CeilToInt(basewidth);
	}

	//ステータスウィンドウの中身を、指定したユニットの情報に置き換える
	public void SetContents( UnitData unit )
	{
		UNIT_TYPE nType = unit.nType;
		// A vacant slot leaves the window exactly as it was: nothing is updated and it is not
		// shown.
		if( nType == UNIT_TYPE.vacant )
		{
			return;
		}

		m_nUnitOffs = unit.myOffs;

		//ユニットの画像を設定
		string strSpriteName = Strs.GetUnitSpriteName(nType, unit.m_bDarkSide, unit.nOriginalType );
		// Slimed units and units with possession type 1 use the "oc_" variant of their sprite.
		if (unit.nSlimedType > 0 || unit.m_nPossessionType == 1)
		{
			strSpriteName = "oc_" + strSpriteName;
		}
		SW_CharaSprite.spriteName = strSpriteName;
		
		//状態異常アイコン
		switch (unit.m_nStatus)
		{
		case UNIT_STATUS.adhesive:
		case UNIT_STATUS.slow:
			SW_StatusSprite.spriteName = "00_dokuro";
			SW_StatusSprite.gameObject.SetActive(true);
			break;
		case UNIT_STATUS.betrayal_L:
			SW_StatusSprite.spriteName = "heart";
			SW_StatusSprite.gameObject.SetActive(true);
			break;
		case UNIT_STATUS.betrayal_M:
			SW_StatusSprite.spriteName = "en";
			SW_StatusSprite.gameObject.SetActive(true);
			break;
		case UNIT_STATUS.betrayal_K:
			SW_StatusSprite.spriteName = "goo";
			SW_StatusSprite.gameObject.SetActive(true);
			break;
		default:
			SW_StatusSprite.gameObject.SetActive(false);
			break;
		}
        

		//レベルを設定
		int nLevel = unit.nLevel;
		// Only the last two digits are drawn: level 15 gives sprites 1 and 5, and a level below 10
		// uses one sprite and hides the second.
		if (nLevel >= 10)
		{
			SW_LevelNum_0.spriteName = EtcFunc.GetNumberSpriteName((nLevel / 10) % 10, NUMBER_TYPE.mini_16);
			SW_LevelNum_1.spriteName = EtcFunc.GetNumberSpriteName(nLevel % 10, NUMBER_TYPE.mini_16);
			SW_LevelNum_1.gameObject.SetActive(true);
		}
		else
		{
			SW_LevelNum_0.spriteName = EtcFunc.GetNumberSpriteName(nLevel % 10, NUMBER_TYPE.mini_16);
			SW_LevelNum_1.gameObject.SetActive(false);
		}
		 

		//ユニットの名前を設定
		if (GameData.m_bEnglish && nType == UNIT_TYPE.mazoku)
		{
			SW_LabelName.gameObject.transform.SetLocalPositionX(-70);
		}
		else
		{
			SW_LabelName.gameObject.transform.SetLocalPositionX(-46);
		}

		SW_LabelName.text = Strs.GetUnitTypeName(nType);

		//HPを設定
		SetHP(unit.nHP, unit.nMAXHP);

		//攻撃タイプの表示
		if ( unit.nAttackType == UNIT_ATTACK.normal )
		{
			SW_AttackTypeSprite.spriteName = "07_02";
		}
		else
		{
			SW_AttackTypeSprite.spriteName = "07_09";
		}

		// A maximum attack count of 0 is shown as the infinity sprite; otherwise the remaining
		// count is drawn as a single digit.
		if (unit.nAttackCountMax == 0)
		{
            SW_AttackNumSprite.spriteName = "00_mugen";
		}
		else
		{
			int rest = unit.GetAttackCountRest();

			SW_AttackNumSprite.spriteName = EtcFunc.GetNumberSpriteName(rest, NUMBER_TYPE.mini_16);
		}

		SW_ReachNumSprite.spriteName = EtcFunc.GetNumberSpriteName(unit.nAttackLen, NUMBER_TYPE.mini_16);

		//移動力がゼロならば、「∞」を表示し赤くする
		if (unit.nMove == 0)
		{
            SW_MoveNumSprite.spriteName = "00_mugen";
			SW_MoveNumSprite.color = Color.red;
			SW_MoveNumSprite.gameObject.transform.localScale = new Vector3(1.5f, 1.0f, 1.0f);
		}
		else
		{
			SW_MoveNumSprite.spriteName = EtcFunc.GetNumberSpriteName(unit.nMove, NUMBER_TYPE.mini_16);
			SW_MoveNumSprite.color = Color.white;
			SW_MoveNumSprite.gameObject.transform.localScale = Vector3.one;
		}

		SW_AttrSprite.spriteName = Strs.GetAttrSpriteName(unit.nAttr);

		//性別アイコンを表示
		GENDER_TYPE gender = unit.GetGenderType();
		if (gender == GENDER_TYPE.neutral)
		{
			SW_GenderSprite.gameObject.SetActive(false);
		}
		else
		{
			SW_GenderSprite.spriteName = Strs.GetGenderSpriteName(gender);
			SW_GenderSprite.gameObject.SetActive(true);
		}

		//攻防情報
		//ATの回復攻撃時は表示名を変える（将来的に、他にも効果を変えたくなることがあったら、テーブルにするなりしてまとめたほうがいい）
		if (unit.nAttackType == UNIT_ATTACK.normal)
		{
			SW_LabelAT.text = Strs.GetWord(WORD_ID.word_status_at);
		}
		else
		{
			SW_LabelAT.text = Strs.GetWord(WORD_ID.word_status_mp);
		}

		//1桁目～の順番で割ったときの余りを入れる
		int num = unit.nAttackPow;

		int nDigit = num / 100 % 10;
		SW_ATNumSprite_3.spriteName = EtcFunc.GetNumberSpriteName(nDigit, NUMBER_TYPE.mini_16);

		nDigit = num / 10 % 10;
		SW_ATNumSprite_2.spriteName = EtcFunc.GetNumberSpriteName(nDigit, NUMBER_TYPE.mini_16);

		nDigit = num % 10;
		SW_ATNumSprite_1.spriteName = EtcFunc.GetNumberSpriteName(nDigit, NUMBER_TYPE.mini_16);

		// The bonus digits are left-aligned and use only as many sprites as the value needs: 7
		// fills _0, 25 fills _0 and _1, 130 fills all three. A bonus of zero or less hides the
		// whole bonus object.
		if (unit.nAttackPow_SA > 0)
		{
			num = unit.nAttackPow_SA;
			if (num >= 100)
			{
				nDigit = num / 100 % 10;
				SW_ATAMNum_0.spriteName = EtcFunc.GetNumberSpriteName(nDigit, NUMBER_TYPE.mini_16);

				nDigit = num / 10 % 10;
				SW_ATAMNum_1.spriteName = EtcFunc.GetNumberSpriteName(nDigit, NUMBER_TYPE.mini_16);

				nDigit = num % 10;
				SW_ATAMNum_2.spriteName = EtcFunc.GetNumberSpriteName(nDigit, NUMBER_TYPE.mini_16);

				SW_ATAMNum_0.gameObject.SetActive(true);
				SW_ATAMNum_1.gameObject.SetActive(true);
				SW_ATAMNum_2.gameObject.SetActive(true);
			}
			else if (num >= 10)
			{
				nDigit = num / 10 % 10;
				SW_ATAMNum_0.spriteName = EtcFunc.GetNumberSpriteName(nDigit, NUMBER_TYPE.mini_16);

				nDigit = num % 10;
				SW_ATAMNum_1.spriteName = EtcFunc.GetNumberSpriteName(nDigit, NUMBER_TYPE.mini_16);

				SW_ATAMNum_0.gameObject.SetActive(true);
				SW_ATAMNum_1.gameObject.SetActive(true);
				SW_ATAMNum_2.gameObject.SetActive(false);
			}
			else
			{
				nDigit = num % 10;
				SW_ATAMNum_0.spriteName = EtcFunc.GetNumberSpriteName(nDigit, NUMBER_TYPE.mini_16);

				SW_ATAMNum_0.gameObject.SetActive(true);
				SW_ATAMNum_1.gameObject.SetActive(false);
				SW_ATAMNum_2.gameObject.SetActive(false);
			}

			SW_ATAMObj.SetActive(true);
		}
		else
		{
			SW_ATAMObj.SetActive(false);
		}

		SW_LabelDF.text = Strs.GetWord(WORD_ID.word_status_df);

		//1桁目～の順番で割ったときの余りを入れる
		num = unit.nDefencePow;

		nDigit = num / 100 % 10;
		SW_DFNumSprite_3.spriteName = EtcFunc.GetNumberSpriteName(nDigit, NUMBER_TYPE.mini_16);	

		nDigit = num / 10 % 10;
		SW_DFNumSprite_2.spriteName = EtcFunc.GetNumberSpriteName(nDigit, NUMBER_TYPE.mini_16);	

		nDigit = num % 10;
		SW_DFNumSprite_1.spriteName = EtcFunc.GetNumberSpriteName(nDigit, NUMBER_TYPE.mini_16);

		// Same layout as the AT bonus: left-aligned digits, hidden when the bonus is not positive.
		if (unit.nDefencePow_SA > 0)
		{
			num = unit.nDefencePow_SA;
			if (num >= 100)
			{
				nDigit = num / 100 % 10;
				SW_DFAMNum_0.spriteName = EtcFunc.GetNumberSpriteName(nDigit, NUMBER_TYPE.mini_16);

				nDigit = num / 10 % 10;
				SW_DFAMNum_1.spriteName = EtcFunc.GetNumberSpriteName(nDigit, NUMBER_TYPE.mini_16);

				nDigit = num % 10;
				SW_DFAMNum_2.spriteName = EtcFunc.GetNumberSpriteName(nDigit, NUMBER_TYPE.mini_16);

				SW_DFAMNum_0.gameObject.SetActive(true);
				SW_DFAMNum_1.gameObject.SetActive(true);
				SW_DFAMNum_2.gameObject.SetActive(true);
			}
			else if (num >= 10)
			{
				nDigit = num / 10 % 10;
				SW_DFAMNum_0.spriteName = EtcFunc.GetNumberSpriteName(nDigit, NUMBER_TYPE.mini_16);

				nDigit = num % 10;
				SW_DFAMNum_1.spriteName = EtcFunc.GetNumberSpriteName(nDigit, NUMBER_TYPE.mini_16);

				SW_DFAMNum_0.gameObject.SetActive(true);
				SW_DFAMNum_1.gameObject.SetActive(true);
				SW_DFAMNum_2.gameObject.SetActive(false);
			}
			else
			{
				nDigit = num % 10;
				SW_DFAMNum_0.spriteName = EtcFunc.GetNumberSpriteName(nDigit, NUMBER_TYPE.mini_16);

				SW_DFAMNum_0.gameObject.SetActive(true);
				SW_DFAMNum_1.gameObject.SetActive(false);
				SW_DFAMNum_2.gameObject.SetActive(false);
			}

			SW_DFAMObj.SetActive(true);
		}
		else
		{
			SW_DFAMObj.SetActive(false);
		}

		// Only one of the rare rank and occupy blocks is shown at a time. Slime types show their
		// rare rank, slimed units show neither, and every other unit shows its occupy rate.
		if( UnitTypeTable.DataArray[(int)nType].bSlime == true )
		{
			//スライムはレアリティ情報に差し替える
			SW_RareRankSprite.spriteName = EtcFunc.GetRareRankSpriteName(UnitTypeTable.DataArray[(int)nType].nRareRank);
			SW_OccupyNumObj.SetActive(false);

			SW_LabelRareRank.text = Strs.GetWord(WORD_ID.word_status_rarerank);
			SW_RareRankObj.SetActive(true);
		}
		else if( unit.nSlimedType > 0 )
		{
			SW_OccupyNumObj.SetActive(false);
			SW_RareRankObj.SetActive(false );
		}
		else
		{
			//支配率の値を入れる
			int occupy_base = UnitTypeTable.DataArray[(int)unit.nType].nOccupyPossibilityBase;
			int occupy = unit.CalcEnemyOccupyPossibilityBase();	//現在値

			SW_LabelOccupy.text = Strs.GetWord(WORD_ID.word_status_occupy);

			//支配不可ならば、支配不可の表示にする
			if (occupy_base < 0)
			{
				SW_OccupyParam.SetActive(false);
				SW_OccupyNGLabel.GetComponent<UILabel>().text = Strs.GetWord(WORD_ID.word_status_impossible);
				SW_OccupyNGLabel.SetActive(true);
			}
			else
			{
				// Yellow marks a current value that differs from the type's base value; the colour
				// is reset to white otherwise, because the sprites are reused.
				if (occupy != occupy_base)
				{
					SW_OccupyNumSprite_3.color = Color.yellow;
					SW_OccupyNumSprite_2.color = Color.yellow;
					SW_OccupyNumSprite_1.color = Color.yellow;
					SW_OccupyNumSprite_p.color = Color.yellow;
				}
				else
				{
					SW_OccupyNumSprite_3.color = Color.white;
					SW_OccupyNumSprite_2.color = Color.white;
					SW_OccupyNumSprite_1.color = Color.white;
					SW_OccupyNumSprite_p.color = Color.white;
				}

				// Three digits with leading zeros, followed by the percent sprite: 8 is drawn as
				// 0, 0, 8.
				nDigit = occupy / 100 % 10;
				SW_OccupyNumSprite_3.spriteName = EtcFunc.GetNumberSpriteName(nDigit, NUMBER_TYPE.mini_16);

				nDigit = occupy / 10 % 10;
				SW_OccupyNumSprite_2.spriteName = EtcFunc.GetNumberSpriteName(nDigit, NUMBER_TYPE.mini_16);

				nDigit = occupy % 10;
				SW_OccupyNumSprite_1.spriteName = EtcFunc.GetNumberSpriteName(nDigit, NUMBER_TYPE.mini_16);
				SW_OccupyNGLabel.SetActive(false);
				SW_OccupyParam.SetActive(true);
            }
			SW_OccupyNumObj.SetActive(true);
			SW_RareRankObj.SetActive(false);
		}
		//---

		SetStatusInfo(unit);

		SW_LabelExp.text = Strs.GetUnitTypeStatExp(nType);

		// nType is reused here for the devoured or possessing type, so it no longer holds the
		// unit's own type after this block. The page exists for any possession type above 0, while
		// the "oc_" sprite test above checks only for 1.
		if( unit.nSlimedType > 0 )
		{
			//捕食されているユニットならば、捕食されていた種族名を表示する
			nType = SlimeDataTable.DataArray[unit.nSlimeDataOffs].nType;
			SW_SlimeSprite.spriteName = Strs.GetUnitSpriteName(nType, false, UNIT_TYPE.max);
			SW_LabelSlimeExp.text = Strs.GetUnitTypeStatExp(nType);
			m_bExistSlimePage = true;
		}
		else if( unit.m_nPossessionType > 0 )
		{
			//憑依されているならば、捕食されていた種族名を表示する
			nType = unit.m_nPossessionUnitType;
			SW_SlimeSprite.spriteName = Strs.GetUnitSpriteName(nType, false, UNIT_TYPE.max);
			SW_LabelSlimeExp.text = Strs.GetUnitTypeStatExp(nType);
			m_bExistSlimePage = true;
		}
		else
		{
			m_bExistSlimePage = false;
		}

		//---

		//必ずHPページから表示するようにする
		SetCurrentPage(0);

		gameObject.SetActive(true);
	}


	/// <summary>
	/// Picks at most one thing for the status page, in this order: an abnormal status, a move
	/// bonus, a remaining type-change turn count, dark side. If none applies, the page is marked
	/// absent and the labels keep their previous text.
	/// </summary>
	public void SetStatusInfo( UnitData unit )
	{
		int nTurn = 0;

		m_bExistStatusPage = false;

		//状態異常表記する
		if (unit.m_nStatus != UNIT_STATUS.normal)
		{
			SW_LabelStatus.text = Strs.GetStatusExpStr(unit.m_nStatus);
			nTurn = unit.m_nStatusTurnCounter;
			// The remaining turns shown are the counter minus one: a counter of 3 is displayed as
			// 2.
			SW_LabelStatusTurn.text = Strs.GetWord(WORD_ID.word_status_restturn) + (nTurn - 1);
			m_bExistStatusPage = true;
		}
		else
		{
			//ユニット種別に依存した有利状態によるステータス変化
			int nMoveAdd = unit.nMove - unit.GetBaseMove();

			if( nMoveAdd > 0 )
			{
				SW_LabelStatus.text = Strs.GetWord(WORD_ID.word_status_move) + "（+" + (nMoveAdd) + "）";
				SW_LabelStatusTurn.text = "";
				m_bExistStatusPage = true;
			}
			else if( unit.nTypeChangeCounter > 0 )
			{
				//脱衣しているならば、変身しているターン数を表記する
				if (unit.nType == UNIT_TYPE.underwear_m || unit.nType == UNIT_TYPE.underwear_w)
				{
					SW_LabelStatus.text = Strs.GetWord(WORD_ID.word_status_underwear);
				}
				else if (unit.nType == UNIT_TYPE.naked_m || unit.nType == UNIT_TYPE.naked_w)
				{
					SW_LabelStatus.text = Strs.GetWord(WORD_ID.word_status_naked);
				}
				else
				{
					SW_LabelStatus.text = "";
				}

				SW_LabelStatusTurn.text = Strs.GetWord(WORD_ID.word_status_restturn) + (unit.nTypeChangeCounter - 1);
				m_bExistStatusPage = true;
			}
			else if (unit.m_bDarkSide == true)
			{
				//ダークサイドならば、表記する
				SW_LabelStatus.text = Strs.GetMesStr(MESSTR_ID.darkside);
				SW_LabelStatusTurn.text = "";
				m_bExistStatusPage = true;
			}
		}

	}

	/// <summary>
	/// Draws the current and maximum HP as three digits each, then scales the hide bar over the
	/// lost share of the bar.
	/// </summary>
	private void SetHP(int nHP, int nMAXHP)
	{
		//現在HPを設定
		int num = nHP / 100 % 10;
		SW_HPNumSprite_C3.spriteName = EtcFunc.GetNumberSpriteName(num, NUMBER_TYPE.mini_16);

		num = nHP / 10 % 10;
		SW_HPNumSprite_C2.spriteName = EtcFunc.GetNumberSpriteName(num, NUMBER_TYPE.mini_16);

		num = nHP % 10;
		SW_HPNumSprite_C1.spriteName = EtcFunc.GetNumberSpriteName(num, NUMBER_TYPE.mini_16);


		//最大HPを設定
		num = nMAXHP / 100 % 10;
		SW_HPNumSprite_M3.spriteName = EtcFunc.GetNumberSpriteName(num, NUMBER_TYPE.mini_16);

		num = nMAXHP / 10 % 10;
		SW_HPNumSprite_M2.spriteName = EtcFunc.GetNumberSpriteName(num, NUMBER_TYPE.mini_16);

		num = nMAXHP % 10;
		SW_HPNumSprite_M1.spriteName = EtcFunc.GetNumberSpriteName(num, NUMBER_TYPE.mini_16);

        float scale = nHP;
		float base_scale = nMAXHP;

		// The hide bar covers the missing share: 30 of 120 HP gives 1 - 0.25 = 0.75. Zero HP gives
		// 1, which hides the whole bar.
		scale = 1.0f - SW_HPBarLenBase * scale / base_scale;

		// Full HP or more would give 0 or less, so the scale is kept at a tiny positive value.
		if( scale <= 0 )
		{
			scale = 0.001f;	//0だとエラーで、縮小効果が出ないっぽいので
		}

		if (scale > 1.0f)
		{
			scale = 1.0f;
		}

		SW_HPHideBar.transform.SetLocalScaleX(scale);
	}

	/// <summary>
	/// Updates only the HP digits and bar. It does nothing unless the HP page is visible (which
	/// requires the window to be active) and the unit is the one last passed to SetContents.
	/// </summary>
	public void RefreshHP( UnitData unit )
	{
		if( false == SW_PageHP.activeInHierarchy )
		{
			return;
		}

		if( unit.myOffs != m_nUnitOffs )
		{
			return;
		}

		SetHP(unit.nHP, unit.nMAXHP);
	}

	/// <summary>
	/// Activates exactly one page object. The unit sprite is hidden on page 4 because that page has
	/// its own slime sprite. The existence flags are not checked here; ChangePage is what skips
	/// absent pages.
	/// </summary>
	public void SetCurrentPage( int page )
	{
		m_nCurrentPageNo = page;

		SW_UnitSpriteObj.SetActive(page != 4 );
		SW_PageHP.SetActive(page == 0);
		SW_PageATDF.SetActive(page == 1);
		SW_PageStatus.SetActive(page == 2);
		SW_PageExp.SetActive(page == 3);
		SW_PageSlime.SetActive(page == 4);

		SetPageInfo();
	}

	/// <summary>
	/// Showing always starts at the HP page; hiding leaves the page index unchanged.
	/// </summary>
	public void SetDisp( bool bDisp )
	{
		if( bDisp )
		{
			SetCurrentPage( 0 );
		}

		gameObject.SetActive( bDisp);
	}

	//LRボタン押下時に呼ばれる
	public void ChangePage()
	{
		//ゲーム終わった状態では動かないようにしておく
		if (BattleInfoTable.IsCurrentDataEnding() == true )
		{
			return;
		}

		int nextpage = m_nCurrentPageNo;

		// The loop is a safety guard: in practice it runs at most two times before a page that
		// exists is found.
		while( true )	//ループ入ることないはずだけど一応
		{
			nextpage = ( nextpage + 1 ) % 5;

			//存在の確認
			if (nextpage == 2)
			{
				if (m_bExistStatusPage == false)
				{
					continue;
				}
			}
			else if (nextpage == 4)
			{
				if (m_bExistSlimePage == false)
				{
					continue;
				}
			}

			break;
		}

		SetCurrentPage(nextpage);

		AudioHandler.se.PlayOneShot( SEID.swipe, 0.5f );
	}

	/// <summary>
	/// Turns the internal index into a 1-based page number and a total count that both leave out
	/// absent pages. With no status page but a slime page, index 4 becomes 3 and is shown as page 4
	/// of 4.
	/// </summary>
	public void SetPageInfo()
	{
		int PageNo = m_nCurrentPageNo;	//ページ番号
		int PageCount = 5;				//全ページ数

		if( m_bExistSlimePage == false )
		{
			PageCount--;

			if( PageNo > 4 )
			{
				PageNo--;
			}
		}

		if( m_bExistStatusPage == false )
		{
			PageCount--;

			// Indexes after the status page move down one when that page is absent; index 3 with
			// no status page is shown as page 3.
			if( PageNo > 2 )
			{
				PageNo--;
			}
		}

		PageNo++;

		SpritePageNo.spriteName = EtcFunc.GetNumberSpriteName(PageNo, NUMBER_TYPE.battle_page);
		SpritePageNum.spriteName = EtcFunc.GetNumberSpriteName(PageCount, NUMBER_TYPE.battle_page);
	}
}
