/*
 * Holds one unit type's fixed stats together with its per-save collection progress. SetData fills
 * the stats from one set of values, and the Get methods derive level-scaled HP, attack and defence
 * from the base values. Init, Save and Load cover only the four m_ fields, which persist per save
 * slot under keys built from an offset.
 */
using UnityEngine;

public class UnitTypeData
{
    public UNIT_TEX nUnitTexID;
    public UNIT_TEX nUnitTexID_naked;
    public bool bSlime = false;
    public int nRareRank = 0;                       // スライムランク（0～3）
    public GENDER_TYPE nGender;
	public int nSallyLimit = 0;                     // 出撃制限値
    public int nBaseHP;                 // 基本HP
    public int nBaseAttackPower;        // 基本攻撃力
    public int nBaseDefencePower;       // 基本防御力
    public int nMove;                   // 移動力
    public int nMoveHeight;             // 行動最大高度
    public int nOccupyPossibilityBase;  // 反乱力
    public ABILITY_REGTYPE nAbilityRegType; // 特性：常時発動タイプ
    public ATTR_TYPE nAttr;             // 属性
    public UNIT_ATTACK nAttackType;     // 攻撃タイプ
    public ATEF nAtefType;              // 攻撃演出
    public int nAttackCountMax;         // 最大攻撃回数
    public int nAttackLen;              // 攻撃距離
    public int nAttackRange;            // 攻撃範囲
    public ABILITY_TYPE nAbility;       // 特性
    public int nLvupBorder;             // 経験ボーナスのしきいレベル
    public LVBONUS nLvupBonus;          // 経験ボーナス

    public bool m_bUnitCollectionEnable = false;
    public int m_nBattleTurn = 0;
    public bool m_bUnderWearOpen = false;
    public bool m_bNakedOpen = false;

    //*****************************************************************************
    //
    //*****************************************************************************
    public void SetData(UNIT_TEX unitTexID, UNIT_TEX unitTexID_naked, int rare, int gender, int hp, int attackPow,
                        int defencePow, int move, int moveH, UNIT_ATTACK attackType, ATEF atefType, int attackCount,
                        int attackLen, int attackRange, int occupyRate, ABILITY_REGTYPE reg, ATTR_TYPE attr, ABILITY_TYPE ability, int border, LVBONUS lvupBonus)
    {
        nUnitTexID = unitTexID;
        nUnitTexID_naked = unitTexID_naked;
        // A rare value above zero marks a slime, and rank is rare minus one, so rare 1 to 4 gives
        // rank 0 to 3 and rare 0 gives -1.
        bSlime = (rare > 0);
        nRareRank = rare - 1;
        nGender = (GENDER_TYPE)gender;
        nBaseHP = hp;
        nBaseAttackPower = attackPow;
        nBaseDefencePower = defencePow;
        nMove = move;
        nMoveHeight = moveH;
        nAttackType = attackType;
        nAtefType = atefType;
        nAttackCountMax = attackCount;
        nAttackLen = attackLen;
        nAttackRange = attackRange;
        // The same input value means a sortie limit for slimes and a rebellion base for other
        // units, and the field not chosen is left unchanged.
        if (bSlime){
            nSallyLimit = occupyRate;
        } else{
            nOccupyPossibilityBase = occupyRate;
        }
        nAbilityRegType = reg;
        nAttr = attr;
        nAbility = ability;
        nLvupBorder = border;
        nLvupBonus = lvupBonus;
    }

    //*****************************************************************************
    //
    //*****************************************************************************
    public int GetMaxHP(int level)
    {
        // Sage units always get level-zero HP, which also means the HP bonus below applies to them
        // only when the border is zero or less.
        if(nAbility == ABILITY_TYPE.sage){
            level = 0;
        }

        // Growth is one eighth of base per level with integer division, e.g. base 80 at level 5
        // gives 80 + 400/8 = 130.
        int hp = nBaseHP + (nBaseHP * level) / 8;

        if (nLvupBonus == LVBONUS.hp){
            // The flat 50 is added before the 999 cap, so near the cap part or all of it is lost.
            if (level >= nLvupBorder)
                hp += 50;
        }

        // HP上限
        if (hp > 999)
            hp = 999;

        return hp;
    }

    //*****************************************************************************
    //
    //*****************************************************************************
    public int GetAttackPower(int level)
    {
        // Uses the same one-eighth-per-level growth as HP but with no ability override, bonus or
        // cap, e.g. base 12 at level 3 gives 12 + 36/8 = 16.
        return nBaseAttackPower + (nBaseAttackPower * level) / 8;
    }

    //*****************************************************************************
    //
    //*****************************************************************************
    public int GetDefencePower(int level)
    {
        // Grows exactly like attack power, e.g. base 9 at level 4 gives 9 + 36/8 = 13.
        return nBaseDefencePower + (nBaseDefencePower * level) / 8;
    }

// 以下セーブ対象
    public void Init()
    {
        // Resets only the saved progress fields, and the stats set by SetData are untouched.
        m_bUnitCollectionEnable = false;
        m_nBattleTurn = 0;
        m_bUnderWearOpen = false;
        m_bNakedOpen = false;
    }

    //*****************************************************************************
    //
    //*****************************************************************************
    public void SetCollectionEnable()
    {
        // Once set, the flag is cleared again only by Init or by a Load that reads false.
        m_bUnitCollectionEnable = true;
    }

    //*****************************************************************************
    //
    //*****************************************************************************
    public void SetCollectionUnderWearEnable()
    {
        m_bUnderWearOpen = true;
    }

    //*****************************************************************************
    //
    //*****************************************************************************
    public void SetCollectionNakedEnable()
    {
        m_bNakedOpen = true;
    }

    //*****************************************************************************
    //
    //*****************************************************************************
    public void Save(int offs, int nSlotNo)
    {
        // Keys are UNTY, the offset and the field name, so each unit type needs its own offset,
        // and Load must get the same offset and slot to read these values back.
        string key = "UNTY" + offs;
        EtcFunc.SaveBool(key + "m_bUnitCollectionEnable", nSlotNo, m_bUnitCollectionEnable);
        EtcFunc.SaveInt(key + "m_nBattleTurn", nSlotNo, m_nBattleTurn);
        EtcFunc.SaveBool(key + "m_bUnderWearOpen", nSlotNo, m_bUnderWearOpen);
        EtcFunc.SaveBool(key + "m_bNakedOpen", nSlotNo, m_bNakedOpen);
    }

    //*****************************************************************************
    //
    //*****************************************************************************
    public void Load(int offs, int nSlotNo)
    {
        string key = "UNTY" + offs;
        m_bUnitCollectionEnable = EtcFunc.LoadBool(key + "m_bUnitCollectionEnable", nSlotNo);
        m_nBattleTurn = EtcFunc.LoadInt(key + "m_nBattleTurn", nSlotNo);
        m_bUnderWearOpen = EtcFunc.LoadBool(key + "m_bUnderWearOpen", nSlotNo);
        m_bNakedOpen = EtcFunc.LoadBool(key + "m_bNakedOpen", nSlotNo);
    }
// 以上セーブ対象

    //*****************************************************************************
    //
    //*****************************************************************************
}
