/*
 * Runs the map detail popup: it shows a map's difficulty stars, enemy units and prizes, and lets
 * the player pick a level before battle. Awake builds fixed pools of star, enemy and prize sprites
 * once, and SetContents fills and shows only as many of them as the chosen battle data needs. Open
 * must run first, because it stores the area and map IDs, the MapSelectHandler and the level state
 * that every later call reads. The button handlers change m_nCurrentLevel or
 * m_nCurrentChallengeLevel and then redraw through SetContents and the button and cursor helpers.
 * PushOK passes the choice to MapSelectHandler.GoUnitSelect, and PushCancel returns to the map
 * select screen.
 */
using UnityEngine;

public class MapExpWin : MonoBehaviour
{
    public UILabel	 	LabelMapName;
	public UILabel	 	LabelMapExp;
	
	public GameObject	Stars;
	public GameObject	EnemyUnits;
	public GameObject	PrizeUnits;
	public GameObject	prefabStarSprite;
	public GameObject	prefabUnitSprite;
	public GameObject	prefabPrizeObj;
	
	public UISprite	SpriteSheet;

	public GameObject	LevelButtonObj_T;
	public GameObject	LevelButton_T1;
	public GameObject	LevelButton_T2;
	public GameObject	LevelButton_T3;

	public GameObject	LevelButtonObj_N;
	public GameObject	NormalButton;

	public GameObject	ChallengeButton;
	public GameObject	ChallengeLevelTitle;
	public GameObject	ChallengeLevelNum;

	public GameObject	BeginnerButton;

	public GameObject	ChallengeWin;
	public GameObject	LevelButton_C1;
	public GameObject	LevelButton_C2;
	public GameObject	LevelButton_C3;
	public GameObject	LevelButton_C4;
	public GameObject	LevelButton_C5;
	public GameObject	LabelCleared_Lv1;
	public GameObject	LabelCleared_Lv2;
	public GameObject	LabelCleared_Lv3;
	public GameObject	LabelCleared_Lv4;
	public GameObject	LabelCleared_Lv5;
	public UILabel	 	ChallengeWinTitle;

	public GameObject	LevelCursor;

	public GameObject	BeginnerWinObj;
	public UILabel	 	LabelBeginnerWin;

	private GameObject[] DifficultyStarObj;
	private GameObject[] EnemyUnitObj;
	private GameObject[] PrizeUnitObj;
	private GameObject[] PrizeLabelObj;
	private MapSelectHandler MapSelectComponent;

	private int m_nAreaID;
	private int m_nMapID;
	/// <summary>
	/// Highest level that can be picked. Open sets it to the cleared level plus one, clamped to the
	/// map's level count minus one.
	/// </summary>
	private int m_nActiveLevel;
	/// <summary>
	/// In area 0 this is tutorial level 0..2. Elsewhere 0 is normal, 1 is challenge and 2 is
	/// beginner, which SetContents maps onto level 0's battle data.
	/// </summary>
	private int m_nCurrentLevel;
	private int m_nCurrentChallengeLevel;
	/// <summary>
	/// Number of challenge levels cleared. In OpenChallengeWin, button N is enabled only when this
	/// is at least N-1.
	/// </summary>
	private int m_nClearedChallengeLevel;
	private int m_nMaxChallengeLevel;
	/// <summary>
	/// Stops the beginner explanation from showing more than once per Open, or at all once
	/// GameData.m_nEasyClearTurn reaches 2.
	/// </summary>
	private bool m_bInhibitEasyExpWin;

    public UILabel LabelEnemyTitle;
    public UILabel LabelPrize;
    public UILabel LabelStageTitle;
    public UILabel LabelOK;
    public UILabel LabelCancel;
    public UILabel LabelChWinTitle;
    public UILabel LabelLBtn_T1;
    public UILabel LabelLBtn_T2;
    public UILabel LabelLBtn_T3;
    public UILabel LabelLBtn_N;
    public UILabel LabelLBtn_C;
    public UILabel LabelLBtn_B;

    /// <summary>
    /// Each star stands for 4 difficulty points, so eight stars cover a difficulty of up to 32.
    /// </summary>
    private int MAX_DIFFICULTY_STAR = 8;

	void Awake()
	{
		DifficultyStarObj = new GameObject[MAX_DIFFICULTY_STAR];
		
		
		Vector3 pos = Vector3.zero;
		// Stars sit 32 units apart from the Stars origin and stay active; SetContents only changes
		// their sprite names.
		for(int i=0; i < MAX_DIFFICULTY_STAR; i++)
		{
			DifficultyStarObj[i] = (GameObject)Instantiate(prefabStarSprite);
			DifficultyStarObj[i].transform.parent = this.Stars.transform;
			DifficultyStarObj[i].transform.localScale = Vector3.one;
			DifficultyStarObj[i].transform.localPosition = pos;
			DifficultyStarObj[i].SetActive(true);
			
			pos.x += 32f;
		}

		EnemyUnitObj = new GameObject[Defs.ENEMYUNIT_MAX];
		// Enemy sprites start hidden and unplaced; SetContents gives each one its position, scale
		// and sprite for every level shown.
		for(int i=0; i < Defs.ENEMYUNIT_MAX; i++)
		{
			EnemyUnitObj[i] = (GameObject)Instantiate(prefabUnitSprite);
			EnemyUnitObj[i].transform.parent = this.EnemyUnits.transform;
			EnemyUnitObj[i].transform.localScale = Vector3.one;
			EnemyUnitObj[i].SetActive(false);
		}
		
		PrizeUnitObj = new GameObject[Defs.PRIZE_CANDIDATE_MAX];
		for (int i=0; i < Defs.PRIZE_CANDIDATE_MAX; i++)
		{
			// Prize slots are placed once, at x = 100, 258, 416 and so on, 158 apart, and are
			// later only filled and toggled.
			pos = new Vector3(100f+i*158f, 28f, 0f);
			
			PrizeUnitObj[i] = (GameObject)Instantiate(prefabPrizeObj);
			PrizeUnitObj[i].transform.parent = PrizeUnits.transform;
			PrizeUnitObj[i].transform.localScale = new Vector3(0.9f, 0.9f, 1f);
			PrizeUnitObj[i].transform.localPosition = pos;
			PrizeUnitObj[i].SetActive(false);
		}
	}

	public void Open(GameObject obj, int nAreaID, int nMapID, int nLevel, bool bEasy)
	{
        float labelMapExpSz;
        float labelBeginnerWinSz;
        // English text uses a smaller scale for the map explanation.
        if (GameData.m_bEnglish) {
            labelMapExpSz = EtcFunc.GetOptimizedFontScale(2.26f);
        }
        else {
            labelMapExpSz = EtcFunc.GetOptimizedFontScale(2.67f);
        }
        Vector3 labelMapExpScale = new Vector3(labelMapExpSz, labelMapExpSz, 1f);
        this.LabelMapExp.gameObject.transform.localScale = labelMapExpScale;
        // The widget width is divided by the scale so the rendered width stays 680 units. For
        // example, a scale of 2 gives a width of 340.
        float maxLabelMapExpW = 680 / labelMapExpSz;
        this.LabelMapExp.GetComponent<UIWidget>().width = Mathf.CeilToInt(maxLabelMapExpW);

        float labelButtonSz = EtcFunc.GetOptimizedFontScale(2.67f);
        Vector3 labelButtonScale = new Vector3(labelButtonSz, labelButtonSz, 1f);

        labelBeginnerWinSz = EtcFunc.GetOptimizedFontScale(3.01f);
        Vector3 labelBeginnerScale = new Vector3(labelBeginnerWinSz, labelBeginnerWinSz, 1f);
 
        float labelMapNameSz = EtcFunc.GetOptimizedFontScale(3.53f);
        Vector3 labelMapNameScale = new Vector3(labelMapNameSz, labelMapNameSz, 1f);
		this.LabelMapName.gameObject.transform.localScale = labelMapNameScale;

        // Same idea as the map explanation: the beginner text renders 530 units wide whatever the
        // scale.
        float labelBeginnerWinW = 530 / labelBeginnerWinSz;
        this.LabelBeginnerWin.gameObject.transform.localScale = labelBeginnerScale;
        this.LabelBeginnerWin.GetComponent<UIWidget>().width = Mathf.CeilToInt(labelBeginnerWinW);

        this.LabelEnemyTitle.gameObject.transform.localScale = labelBeginnerScale;
        this.LabelPrize.gameObject.transform.localScale = labelBeginnerScale;
        this.LabelStageTitle.gameObject.transform.localScale = labelBeginnerScale;
        this.LabelOK.gameObject.transform.localScale = labelBeginnerScale;
        this.LabelCancel.gameObject.transform.localScale = labelButtonScale;
        this.LabelChWinTitle.gameObject.transform.localScale = labelBeginnerScale;
        this.LabelLBtn_T1.gameObject.transform.localScale = labelBeginnerScale;
        this.LabelLBtn_T2.gameObject.transform.localScale = labelBeginnerScale;
        this.LabelLBtn_T3.gameObject.transform.localScale = labelBeginnerScale;
        this.LabelLBtn_N.gameObject.transform.localScale = labelBeginnerScale;
        this.LabelLBtn_C.gameObject.transform.localScale = labelBeginnerScale;
        this.LabelLBtn_B.gameObject.transform.localScale = labelButtonScale;

        // PushOK and PushCancel use this handler, so neither works before Open has run.
        MapSelectComponent = obj.GetComponent<MapSelectHandler>();

		m_nAreaID = nAreaID;
		m_nMapID = nMapID;

		int nCleared = AreaInfoTable.GetMapClearedLevel(nAreaID, nMapID);
		int nMaxLv = AreaInfoTable.GetMapLevelNum(nAreaID, nMapID);
		// A cleared value of 100 is handled as if nothing were cleared. Otherwise the next level
		// unlocks; for example, cleared 0 gives active level 1.
		if (nCleared == 100)
		{
			this.m_nActiveLevel = 0;
		}
		else
		{
			this.m_nActiveLevel = nCleared+1;
		}
		// Clamps to the last level. For example, cleared 3 on a map with 2 levels gives 4, which
		// is clamped to 1.
		if (this.m_nActiveLevel > (nMaxLv-1))
		{
			this.m_nActiveLevel = nMaxLv-1;
		}

		// With -1 the popup opens on the highest unlocked level and bEasy is ignored. An explicit
		// level is capped at 1 (challenge), and bEasy overrides it with 2 (beginner).
		if (nLevel == -1)
		{
			this.m_nCurrentLevel = m_nActiveLevel;
		}
		else
		{
			this.m_nCurrentLevel = nLevel;
			if (this.m_nCurrentLevel>1)
			{
				this.m_nCurrentLevel = 1;
			}
			if (bEasy)
			{
				this.m_nCurrentLevel = 2;
			}
		}

		// Area 0 uses the three tutorial buttons. Its challenge level is 0, so SetContents adds no
		// challenge difficulty there.
		if (nAreaID == 0)
		{
			this.LevelButtonObj_T.SetActive(true);
			this.LevelButtonObj_N.SetActive(false);

			this.m_nCurrentChallengeLevel = 0;

			SetTutorialLevelButton();

			this.LabelLBtn_T1.text = Strs.GetWord(WORD_ID.word_tuto_lv1);
			this.LabelLBtn_T2.text = Strs.GetWord(WORD_ID.word_tuto_lv2);
			this.LabelLBtn_T3.text = Strs.GetWord(WORD_ID.word_tuto_lv3);
		}
		else
		{
			this.LevelButtonObj_T.SetActive(false);
			this.LevelButtonObj_N.SetActive(true);

			// Default challenge level is the one after the cleared count, so cleared 2 gives 3. An
			// explicit level below 1 is raised to 1, and any value is capped at 5.
			this.m_nMaxChallengeLevel = 5;
			if (nLevel == -1)
			{
				if (nCleared == 100)
				{
					this.m_nCurrentChallengeLevel = 1;
				}
				else
				{
					this.m_nCurrentChallengeLevel = nCleared+1;
				}
			}
			else
			{
				this.m_nCurrentChallengeLevel = nLevel;
				if (this.m_nCurrentChallengeLevel<1)
				{
					this.m_nCurrentChallengeLevel=1;
				}
			}
			if (this.m_nCurrentChallengeLevel > this.m_nMaxChallengeLevel)
			{
				this.m_nCurrentChallengeLevel = this.m_nMaxChallengeLevel;
			}
			
			if (nCleared == 100)
			{
				this.m_nClearedChallengeLevel = 0;
			}
			else
			{
				this.m_nClearedChallengeLevel = nCleared;
			}

			SetNormalLevelButton();
			SetChallengeLevel();

			this.LabelLBtn_N.text = Strs.GetWord(WORD_ID.word_normal);
			this.LabelLBtn_C.text = Strs.GetWord(WORD_ID.word_challenge);
			this.LabelLBtn_B.text = Strs.GetWord(WORD_ID.word_beginner);
		}
		// The challenge sub-window always starts closed; PushChallenge opens it.
		ChallengeWin.SetActive(false);

		this.LabelMapName.text = AreaInfoTable.GetMapName(nAreaID,nMapID);
		SetContents(this.m_nCurrentLevel, this.m_nCurrentChallengeLevel, (nAreaID==0));

		this.LabelEnemyTitle.text = Strs.GetWord(WORD_ID.word_enemyunit2);
		this.LabelPrize.text = Strs.GetWord(WORD_ID.word_prizerate);

		this.LabelStageTitle.text = Strs.GetWord(WORD_ID.word_level);
		this.LabelOK.text = Strs.GetWord(WORD_ID.word_decide);
		this.LabelCancel.text = Strs.GetWord(WORD_ID.word_cancel);

		this.LabelBeginnerWin.text = Strs.GetMesStr(MESSTR_ID.beginner_exp);
		this.BeginnerWinObj.SetActive(false);
		this.m_bInhibitEasyExpWin = false;
		// Once m_nEasyClearTurn is 2 or more, PushBeginner no longer shows the beginner
		// explanation.
		if (GameData.m_nEasyClearTurn >= 2)
		{
			this.m_bInhibitEasyExpWin = true;
		}

		// The banner is hidden while the popup is open, and PushCancel shows it again.
		AdAccess.DispAdBanner(false);
		gameObject.SetActive(true);
	}

	public void SetContents(int nLevel, int nChallengeLevel, bool bTutorial)
	{
		bool	bEasy;
		Vector3	pos, scale;
		UNIT_TYPE unitType;
		int	i, nBtlInfoID, nPosOrder;
		int		nLevelData;

		// Beginner (level 2) outside the tutorial reuses level 0's battle, explanation and cleared
		// state, with reduced difficulty and easy-mode enemy substitution. Tutorial level 2 stays
		// a real level.
		bEasy = (nLevel == 2 && !bTutorial);
		if (bEasy)
		{
			nLevel = 0;
		}

		nBtlInfoID = AreaInfoTable.GetBattleInfoID(this.m_nAreaID, this.m_nMapID, nLevel);

		// nPosOrder selects the column of the per-level enemy and prize arrays. Challenge level N
		// uses column N-1, and all other modes use column 0.
		if (bTutorial)
		{
			nPosOrder = 0;
		}
		else if (nLevel == 1)
		{
			nPosOrder = nChallengeLevel-1;
		}
		else
		{
			nPosOrder = 0;
		}

		this.LabelMapExp.text = AreaInfoTable.GetMapExp(this.m_nAreaID, this.m_nMapID, nLevel);

		int difficulty = BattleInfoTable.DataArray[nBtlInfoID].nDifficulty;
		// Integer math, so a normal difficulty of 6 gives 18/4 = 4. A result of 0 is raised to 1.
		if (bEasy)
		{
			difficulty = (difficulty*3)/4;
			if (difficulty < 1)
			{
				difficulty = 1;
			}
		}
		// Each challenge level above 1 adds 2. For example, challenge 3 adds 4, so a base of 6
		// becomes 10.
		if (nChallengeLevel > 1)
		{
			difficulty += (nChallengeLevel-1)*2;
		}
		
		// With difficulty 10, indices 0 and 1 get "00_star01", index (10-2)/4 = 2 gets "00_star02"
		// and indices 3 to 7 get "00_star03". With difficulty 9, (9-2)/4 = 1 is already covered by
		// the first test, so no "00_star02" appears.
		for(i=0; i < MAX_DIFFICULTY_STAR; i++)
		{
			if (i < difficulty/4)
			{
				DifficultyStarObj[i].GetComponent<UISprite>().spriteName = "00_star01";
			}
			else if (i == (difficulty-2)/4 || i==0 && difficulty<4)
			{
				DifficultyStarObj[i].GetComponent<UISprite>().spriteName = "00_star02";
			}
			else
			{
				DifficultyStarObj[i].GetComponent<UISprite>().spriteName = "00_star03";
			}
		}

		
		int nEnemyNum = BattleInfoTable.DataArray[nBtlInfoID].nEnemyUnitNum[nPosOrder];
		bool	bManyUnitDisp = false;
		int c = 0;
		pos = new Vector3(100f, 0f, 0f);
		// More than 8 enemies switches to half size in two rows. Enemies are stacked in pairs: c=0
		// at (100,32), c=1 at (100,-2), then c=2 at (140,32). Otherwise there is one row at y 30,
		// stepping 58.
		if (nEnemyNum > 8)
		{
			scale = new Vector3(0.5f, 0.5f, 1f);
			bManyUnitDisp = true;
		}
		else
		{
			scale = Vector3.one;
		}
		// i walks the battle's enemy list, and c counts only the enemies shown, so skipped entries
		// leave no gaps in the pool.
		for(i=0; i < nEnemyNum; i++)
		{
			nLevelData = BattleInfoTable.DataArray[nBtlInfoID].EnemyInfoArray[i].etcFlag;
			// An etcFlag ending in 1 is never shown, in any mode.
			if ((nLevelData % 10) == 1)
			{
				continue;
			}
			unitType = BattleInfoTable.DataArray[nBtlInfoID].EnemyInfoArray[i].type;
			// In beginner mode, an etcFlag of 100 or more replaces the unit type with etcFlag/100,
			// so 302 shows type 3. Flags from 10 to 99 hide the unit in that mode.
			if (bEasy)
			{
				if (nLevelData >= 100)
				{
					unitType = (UNIT_TYPE)(nLevelData/100);
				}
				else if (nLevelData >= 10)
				{
					continue;
				}
			}
			bool bMetal = ((nLevelData % 10) == 2);
			this.EnemyUnitObj[c].GetComponent<UISprite>().spriteName = Strs.GetUnitSpriteName(unitType, bMetal, UNIT_TYPE.max);

			if (bManyUnitDisp)
			{
				if ((c % 2) == 0)
				{
					pos.y = 32f;
				}
				else
				{
					pos.y = -2f;
				}
			}
			else
			{
				pos.y = 30f;
			}

			this.EnemyUnitObj[c].transform.localPosition = pos;
			this.EnemyUnitObj[c].transform.localScale = scale;
			this.EnemyUnitObj[c].SetActive(true);
			
			if (bManyUnitDisp)
			{
				if ((c % 2) == 1)
				{
					pos.x += 40f;
				}
			}
			else
			{
				pos.x += 58f;
			}
			c++;
		}
		// Hides pool sprites left active by an earlier call that showed more enemies.
		for(; c < Defs.ENEMYUNIT_MAX; c++)
		{
			this.EnemyUnitObj[c].SetActive(false);
		}

		// Uses nLevel after the beginner remap, so beginner mode checks whether the normal level
		// is cleared.
		bool bCleared = AreaInfoTable.CheckMapLevelCleared(this.m_nAreaID, this.m_nMapID, nLevel);
		int	c1stOffset;
		bool bFirstPrizeExist;
		bFirstPrizeExist = false;
		nLevelData = BattleInfoTable.DataArray[nBtlInfoID].nFirstPrize;
		if (nLevelData != -1)
		{
			// The first prize is shown while the level is uncleared, or while SlimeDataTable
			// reports that the type does not exist yet. When shown, it is listed alone at rate 100
			// and the regular prize columns are skipped.
			if (!bCleared || !SlimeDataTable.IsExistSlimeType((UNIT_TYPE)nLevelData))
			{
				bFirstPrizeExist = true;
			}
		}

		if (bFirstPrizeExist)
		{
			c1stOffset = 1;
			this.PrizeUnitObj[0].GetComponent<PrizeObjController>().SetData((UNIT_TYPE)BattleInfoTable.DataArray[nBtlInfoID].nFirstPrize, 100);
			this.PrizeUnitObj[0].SetActive(true);
		}
		else
		{
			c1stOffset = 0;
			// c1stOffset counts the slots used: each set column fills the next slot, and the hide
			// loop below starts after them.
			if (BattleInfoTable.DataArray[nBtlInfoID].nPrizeType_0[nPosOrder] != -1)
			{
				this.PrizeUnitObj[c1stOffset].GetComponent<PrizeObjController>().SetData((UNIT_TYPE)BattleInfoTable.DataArray[nBtlInfoID].nPrizeType_0[nPosOrder], BattleInfoTable.DataArray[nBtlInfoID].nPrizeRate_0[nPosOrder]);
				this.PrizeUnitObj[c1stOffset].SetActive(true);
				c1stOffset++;
			}
			if (BattleInfoTable.DataArray[nBtlInfoID].nPrizeType_1[nPosOrder] != -1)
			{
				this.PrizeUnitObj[c1stOffset].GetComponent<PrizeObjController>().SetData((UNIT_TYPE)BattleInfoTable.DataArray[nBtlInfoID].nPrizeType_1[nPosOrder], BattleInfoTable.DataArray[nBtlInfoID].nPrizeRate_1[nPosOrder]);
				this.PrizeUnitObj[c1stOffset].SetActive(true);
				c1stOffset++;
			}
			if (BattleInfoTable.DataArray[nBtlInfoID].nPrizeType_2[nPosOrder] != -1)
			{
				this.PrizeUnitObj[c1stOffset].GetComponent<PrizeObjController>().SetData((UNIT_TYPE)BattleInfoTable.DataArray[nBtlInfoID].nPrizeType_2[nPosOrder], BattleInfoTable.DataArray[nBtlInfoID].nPrizeRate_2[nPosOrder]);
				this.PrizeUnitObj[c1stOffset].SetActive(true);
				c1stOffset++;
			}
		}
		// Hides every slot after the ones just filled. For example, with a first prize only slot 0
		// stays visible.
		for(i=c1stOffset; i < Defs.PRIZE_CANDIDATE_MAX; i++)
		{
			this.PrizeUnitObj[i].SetActive(false);
		}
	}

	private void SetButtonDisp(GameObject _obj, bool bActive, bool bSelect)
	{
		UISprite BackSpr;
		UILabel LabelLabel;

		// A disabled button also loses its collider, so it can't be clicked.
		BoxCollider boxColl = _obj.GetComponent<BoxCollider>();
		if (boxColl != null)
		{
			boxColl.enabled = bActive;
		}
		// The child objects are looked up by the names "Background" and "Label", and any that are
		// missing are skipped.
		Transform tr = _obj.transform.Find("Background");
		if (tr != null)
		{
            BackSpr = tr.GetComponent<UISprite>();
			if (BackSpr != null)
			{
				// Disabled takes precedence over selected: gray, then orange for the selection,
				// otherwise white.
				if (!bActive)
				{
					BackSpr.color = Color.gray;
				}
				else if (bSelect)
				{
					BackSpr.color = Defs.ColorOrange;
				}
				else
				{
					BackSpr.color = Color.white;
				}
			}
		}
		tr = _obj.transform.Find("Label");
		if (tr != null)
		{
            LabelLabel = tr.GetComponent<UILabel>();
			if (LabelLabel != null)
			{
				if (!bActive)
				{
					LabelLabel.color = Color.gray;
				}
				else if (bSelect)
				{
					LabelLabel.color = Defs.ColorOrange;
				}
				else
				{
					LabelLabel.color = Color.white;
				}
			}
		}
	}

	private void SetLevelCursorPos()
	{
		Vector3 tmpPos;
		tmpPos.y = -94f;
		tmpPos.z = 0f;

		// Tutorial cursor x is -330 + level * 180: -330, -150 or 30. The normal layout has the
		// beginner button on the left, so level 2 maps to -213.
		if (this.m_nAreaID == 0)
		{
			tmpPos.x = -330f + this.m_nCurrentLevel * 180f;
		}
		else
		{
			if (this.m_nCurrentLevel == 0)
			{
				tmpPos.x = -44f;
			}
			else if(this.m_nCurrentLevel == 1)
			{
				tmpPos.x = 141f;
			}
			else
			{
				tmpPos.x = -213f;
			}
		}

		LevelCursor.transform.localPosition = tmpPos;
	}

	private void SetTutorialLevelButton()
	{
		SetButtonDisp(this.LevelButton_T1, true,								(this.m_nCurrentLevel == 0));
		SetButtonDisp(this.LevelButton_T2, (this.m_nActiveLevel >= 1),		(this.m_nCurrentLevel == 1));
		SetButtonDisp(this.LevelButton_T3, (this.m_nActiveLevel >= 2),		(this.m_nCurrentLevel == 2));

		SetLevelCursorPos();
	}

	private void SetNormalLevelButton()
	{
		SetButtonDisp(this.NormalButton, true,								(this.m_nCurrentLevel == 0));
		// Challenge is enabled only once the active level is above 0, that is, after level 0 has
		// been cleared.
		SetButtonDisp(this.ChallengeButton, (this.m_nActiveLevel > 0),		(this.m_nCurrentLevel == 1));
		SetButtonDisp(this.BeginnerButton, true,							(this.m_nCurrentLevel == 2));

		SetLevelCursorPos();
	}

	private void SetChallengeLevel()
	{
		// The challenge number badge appears only when challenge is unlocked, and it turns orange
		// while challenge is the selected mode.
		if (this.m_nActiveLevel > 0)
		{
			this.ChallengeLevelNum.GetComponent<UISprite>().spriteName = EtcFunc.GetNumberSpriteName(m_nCurrentChallengeLevel, NUMBER_TYPE.menu_24);
			if (this.m_nCurrentLevel == 1)
			{
				this.ChallengeLevelTitle.GetComponent<UISprite>().color = Defs.ColorOrange;
				this.ChallengeLevelNum.GetComponent<UISprite>().color = Defs.ColorOrange;
			}
			else
			{
				this.ChallengeLevelTitle.GetComponent<UISprite>().color = Color.white;
				this.ChallengeLevelNum.GetComponent<UISprite>().color = Color.white;
			}
			this.ChallengeLevelTitle.SetActive(true);
			this.ChallengeLevelNum.SetActive(true);
		}
		else
		{
			this.ChallengeLevelTitle.SetActive(false);
			this.ChallengeLevelNum.SetActive(false);
		}
	}

	private void PushLevel1()
	{
		// Clicking the level that is already selected does nothing, so there is no redraw and no
		// sound.
		if (this.m_nCurrentLevel != 0)
		{
			this.m_nCurrentLevel = 0;
			SetContents(this.m_nCurrentLevel, 0, true);
			SetTutorialLevelButton();
			AudioHandler.se.PlayOneShot(SEID.click);
		}
	}
	private void PushLevel2()
	{
		if (this.m_nCurrentLevel != 1)
		{
			this.m_nCurrentLevel = 1;
			// Tutorial levels pass challenge level 0 and the tutorial flag, so nothing is added to
			// the difficulty and position column 0 is used.
			SetContents(this.m_nCurrentLevel, 0, true);
			SetTutorialLevelButton();
			AudioHandler.se.PlayOneShot(SEID.click);
		}
	}
	private void PushLevel3()
	{
		if (this.m_nCurrentLevel != 2)
		{
			this.m_nCurrentLevel = 2;
			SetContents(this.m_nCurrentLevel, 0, true);
			SetTutorialLevelButton();
			AudioHandler.se.PlayOneShot(SEID.click);
		}
	}

	private void PushNormal()
	{
		if (this.m_nCurrentLevel != 0)
		{
			this.m_nCurrentLevel = 0;
			SetContents(this.m_nCurrentLevel, 0, false);
			SetNormalLevelButton();
			SetChallengeLevel();
			AudioHandler.se.PlayOneShot(SEID.click);
		}
	}

	/// <summary>
	/// Unlike the other mode buttons, this one has no same-level guard, so pressing it again
	/// reopens the challenge level window.
	/// </summary>
	private void PushChallenge()
	{
			this.m_nCurrentLevel = 1;
			SetNormalLevelButton();
			SetChallengeLevel();
		// Once at least one challenge level is cleared, the contents are redrawn only when a level
		// is picked in the window. Otherwise challenge level 1 is shown directly.
		if (this.m_nClearedChallengeLevel >= 1)
		{
			OpenChallengeWin();
		}
		else
		{
			SetContents(m_nCurrentLevel, 1, false);
		}
		AudioHandler.se.PlayOneShot(SEID.click);
	}

	private void PushBeginner()
	{
		if (this.m_nCurrentLevel != 2)
		{
			this.m_nCurrentLevel = 2;
			SetContents(this.m_nCurrentLevel, 0, false);
			SetNormalLevelButton();
			SetChallengeLevel();
			AudioHandler.se.PlayOneShot(SEID.click);
			// The explanation shows once per Open, and the flag then blocks it until Open runs
			// again.
			if (!this.m_bInhibitEasyExpWin)
			{	
				this.BeginnerWinObj.SetActive(true);
				this.m_bInhibitEasyExpWin = true;
			}
		}
	}

	public void CloseBeginnerWin()
	{
		this.BeginnerWinObj.SetActive(false);
	}

	private void PushOK()
	{
		AudioHandler.se.PlayOneShot(SEID.ok);
		// The popup is hidden before the handoff, so the next screen starts with the popup closed.
		gameObject.GetComponent<ButtonColor>().ResetButtonColor();
		gameObject.SetActive(false);

		// The tutorial always sends challenge level 0 with the tutorial flag. Other areas send the
		// stored challenge level even when the normal or beginner mode is selected.
		if (this.m_nAreaID == 0)
		{
			this.MapSelectComponent.GoUnitSelect(m_nCurrentLevel, 0, true);
		}
		else
		{
			this.MapSelectComponent.GoUnitSelect(m_nCurrentLevel, m_nCurrentChallengeLevel, false);
		}
	}

	public void PushCancel()
	{
		AudioHandler.se.PlayOneShot(SEID.cancel);
		// Returns to map select and shows the banner again, reversing what Open did.
		MapSelectComponent.ReOpen();
		gameObject.GetComponent<ButtonColor>().ResetButtonColor();
		gameObject.SetActive(false);
		AdAccess.DispAdBanner(true);
	}

	private void OpenChallengeWin()
	{
		this.ChallengeWin.SetActive(true);


		this.ChallengeWinTitle.text = Strs.GetMesStr(MESSTR_ID.title_challenge_win);

		// Level N is enabled once N-1 levels are cleared, and its cleared label appears once N are
		// cleared. For example, cleared 2 enables levels 1 to 3 and labels levels 1 and 2.
		SetButtonDisp(this.LevelButton_C1, true, (this.m_nCurrentChallengeLevel == 1));
		SetButtonDisp(this.LevelButton_C2, (this.m_nClearedChallengeLevel >= 1), (this.m_nCurrentChallengeLevel == 2));
		SetButtonDisp(this.LevelButton_C3, (this.m_nClearedChallengeLevel >= 2), (this.m_nCurrentChallengeLevel == 3));
		SetButtonDisp(this.LevelButton_C4, (this.m_nClearedChallengeLevel >= 3), (this.m_nCurrentChallengeLevel == 4));
		SetButtonDisp(this.LevelButton_C5, (this.m_nClearedChallengeLevel >= 4), (this.m_nCurrentChallengeLevel == 5));

		this.LabelCleared_Lv1.SetActive((this.m_nClearedChallengeLevel >= 1));
		this.LabelCleared_Lv2.SetActive((this.m_nClearedChallengeLevel >= 2));
		this.LabelCleared_Lv3.SetActive((this.m_nClearedChallengeLevel >= 3));
		this.LabelCleared_Lv4.SetActive((this.m_nClearedChallengeLevel >= 4));
		this.LabelCleared_Lv5.SetActive((this.m_nClearedChallengeLevel >= 5));

		Vector3 tmpPos;
		// The cursor is reused inside the window: level 1 is at x -312 and each next level is 128
		// further right, up to 200 for level 5. CloseChallengeWin moves it back with
		// SetLevelCursorPos.
		tmpPos.x = -312f + (this.m_nCurrentChallengeLevel-1) * 128f;
		tmpPos.y = -164f;
		tmpPos.z = 0f;
		this.LevelCursor.transform.localPosition = tmpPos;
	}

	private void CloseChallengeWin(bool bCancel)
	{
		this.ChallengeWin.SetActive(false);
		// Redraws with the newly picked challenge level, which adds (level-1)*2 difficulty and
		// uses position column level-1.
		SetContents(m_nCurrentLevel, m_nCurrentChallengeLevel, false);
		SetChallengeLevel();
		SetLevelCursorPos();
	}

	private void PushCLV1()
	{
		// Each challenge button stores its level before closing, because CloseChallengeWin reads
		// m_nCurrentChallengeLevel to redraw.
		this.m_nCurrentChallengeLevel = 1;
		CloseChallengeWin(false);
		AudioHandler.se.PlayOneShot(SEID.click);
	}
	private void PushCLV2()
	{
		this.m_nCurrentChallengeLevel = 2;
		CloseChallengeWin(false);
		AudioHandler.se.PlayOneShot(SEID.click);
	}
	private void PushCLV3()
	{
		this.m_nCurrentChallengeLevel = 3;
		CloseChallengeWin(false);
		AudioHandler.se.PlayOneShot(SEID.click);
	}
	private void PushCLV4()
	{
		this.m_nCurrentChallengeLevel = 4;
		CloseChallengeWin(false);
		AudioHandler.se.PlayOneShot(SEID.click);
	}
	private void PushCLV5()
	{
		this.m_nCurrentChallengeLevel = 5;
		CloseChallengeWin(false);
		AudioHandler.se.PlayOneShot(SEID.click);
	}

	void Update()
	{
    }
}
