using UnityEngine;

/// <summary>
/// Parameters of every ABILITY_TYPE, indexed by its integer value.
/// </summary>
public static class AbilityParam
{
    private static bool[] isCommand;
    private static int[] count;
    private static int[] len;
    private static int[] range;
    private static UNIT_TARGET[] targetType;
    private static int[] time;
    private static int[] giveStatus;

    /// <summary>
    /// One row of seven ints per ABILITY_TYPE, in the enum's order (row 0 is none).
    /// command: 1 shows the Ability button, 0 works by itself.
    /// count: uses per battle, 0 unlimited; the level bonus adds one.
    /// len: reach, counted in steps from the user's tile (0 reaches only its own tile).
    /// range: 1 hits the chosen tile, 2 also its four neighbours.
    /// target: a UNIT_TARGET (0 ally, 1 enemy, 2 enemy of the other gender, 4 anyone but the user,
    /// 5 none).
    /// time: the status counter handed to SetUnitStatus; it drops at the start of each of the
    /// target's turns and the status ends at 0, so 3 lasts two turns.
    /// status: the UNIT_STATUS given to each target, -1 none.
    /// </summary>
    private static int[] raw = {
//  command, count, len, range, target, time, status
        0, 0, 0, 0, 5, 0, -1,   // none
        1, 2, 1, 1, 1, 3,  1,   // c_slow: slow
        0, 0, 0, 0, 5, 0, -1,   // occupyrate_5
        0, 0, 0, 0, 5, 0, -1,   // occupyrate_100
        1, 2, 1, 1, 0, 0, -1,   // c_speedup: move +1
        0, 0, 0, 0, 5, 0, -1,   // mp_zero
        1, 1, 1, 1, 1, 2,  2,   // c_adhesive: adhesive
        0, 0, 0, 0, 5, 0, -1,   // revive
        0, 0, 0, 0, 5, 0, -1,   // revive_inf
        0, 0, 0, 0, 5, 0, -1,   // ocuupy_keep
        0, 0, 0, 0, 5, 0, -1,   // ocuupy_keep_3
        0, 1, 0, 0, 5, 0, -1,   // divide: divides once
        0, 3, 0, 0, 5, 0, -1,   // divide_2: divides three times
        0, 0, 0, 0, 5, 0, -1,   // fly
        1, 1, 1, 1, 1, 0, -1,   // c_melt
        1, 1, 1, 1, 1, 0, -1,   // c_strong_melt
        0, 0, 0, 0, 5, 0, -1,   // warp
        1, 1, 1, 1, 4, 0, -1,   // c_teleport
        1, 3, 2, 1, 4, 0, -1,   // c_teleport_3
        1, 0, 3, 1, 4, 0, -1,   // c_teleport_inf
        0, 0, 0, 0, 5, 0, -1,   // perverted
        1, 1, 1, 1, 1, 0, -1,   // c_perverted_melt
        0, 0, 0, 0, 5, 0, -1,   // antimagic
        0, 0, 0, 0, 5, 0, -1,   // magicup
        0, 0, 0, 0, 5, 0, -1,   // atup
        0, 0, 0, 0, 5, 0, -1,   // dfup
        0, 0, 0, 0, 5, 0, -1,   // rangeup
        0, 0, 0, 0, 5, 0, -1,   // metal
        1, 1, 1, 1, 1, 0, -1,   // c_thief
        1, 1, 1, 1, 1, 3,  5,   // c_merchant: betrayal_M
        1, 1, 1, 1, 1, 2,  3,   // c_girl: neutral
        1, 1, 1, 1, 2, 2,  4,   // c_charm: betrayal_L
        1, 1, 2, 1, 2, 3,  4,   // c_strong_charm: betrayal_L
        0, 0, 0, 0, 5, 0, -1,   // ninjya
        0, 0, 0, 0, 5, 0, -1,   // magic_defence
        0, 0, 0, 0, 5, 0, -1,   // possession
        1, 1, 0, 1, 0, 3,  7,   // c_invisible: invisible, own tile only
        0, 0, 0, 0, 5, 0, -1,   // irregular
        1, 1, 1, 2, 0, 0, -1,   // c_atup2
        1, 1, 1, 2, 0, 0, -1,   // c_dfup2
        1, 1, 1, 2, 0, 0, -1,   // c_magicup2
        1, 1, 2, 2, 1, 3,  6,   // c_king: betrayal_K
        0, 0, 0, 0, 5, 0, -1,   // sage
    };

    // Nothing calls a Prepare for this table, so it is read before its first lookup.
    static AbilityParam()
    {
        Prepare();
    }

    //*****************************************************************************
    //
    //*****************************************************************************
    private static void Prepare()
    {
        // Rows are seven values each, so the row count follows from the table's length.
        int top = raw.Length / 7;

        isCommand = new bool[top];
        count = new int[top];
        len = new int[top];
        range = new int[top];
        targetType = new UNIT_TARGET[top];
        time = new int[top];
        giveStatus = new int[top];

        int idx = 0;
        for (int i = 0; i < top; i++){
            isCommand[i] = (raw[idx++] != 0);
            count[i] = raw[idx++];
            len[i] = raw[idx++];
            range[i] = raw[idx++];
            targetType[i] = (UNIT_TARGET)raw[idx++];
            time[i] = raw[idx++];
            giveStatus[i] = raw[idx++];
        }
    }

    //*****************************************************************************
    //
    //*****************************************************************************
    public static bool GetAbilityParam_IsCommandType(ABILITY_TYPE ability)
    {
        return isCommand[(int)ability];
    }

    public static int GetAbilityParam_Count(ABILITY_TYPE ability)
    {
        return count[(int)ability];
    }

    public static int GetAbilityParam_Len(ABILITY_TYPE ability)
    {
        return len[(int)ability];
    }

    public static int GetAbilityParam_Range(ABILITY_TYPE ability)
    {
        return range[(int)ability];
    }

    public static UNIT_TARGET GetAbilityParam_TargetType(ABILITY_TYPE ability)
    {
        return targetType[(int)ability];
    }

    public static int GetAbilityParam_Time(ABILITY_TYPE ability)
    {
        return time[(int)ability];
    }

    public static int GetAbilityParam_giveStatus(ABILITY_TYPE ability)
    {
        return giveStatus[(int)ability];
    }
}
