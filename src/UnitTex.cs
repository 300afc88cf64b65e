/*
 * Caches unit textures loaded from Resources and picks one for a unit, using the original type's
 * naked texture entry for underwear and naked unit types. Prepare must run before GetTexture,
 * which indexes the shared array that Prepare fills.
 */
using UnityEngine;

public static class UnitTex
{
    public static Texture[] TextureArray;

    //*****************************************************************************
    //
    //*****************************************************************************
    public static void Prepare()
    {
        int top = (int)UNIT_TEX.max;
        TextureArray = new Texture[top];

        for (int i = 0; i < top; i++)
        {
            UNIT_TEX unitTex = (UNIT_TEX)i;
            // Slot i holds the asset at chara/ plus the enum name of value i; the as cast leaves
            // the slot null when nothing there loads as a Texture.
            TextureArray[i] = Resources.Load("chara/" + unitTex.ToString()) as Texture;
        }
    }

    //*****************************************************************************
    //
    //*****************************************************************************
    public static Texture GetTexture(UNIT_TYPE type, UNIT_TYPE originalType)
    {
        UNIT_TEX tex;
        int texIndex;

        if (type == UNIT_TYPE.underwear_m || type == UNIT_TYPE.underwear_w)
        {
            tex = UnitTypeTable.DataArray[(int)originalType].nUnitTexID_naked;
            texIndex = (int)tex;
        }
        else if (type == UNIT_TYPE.naked_m || type == UNIT_TYPE.naked_w)
        {
            tex = UnitTypeTable.DataArray[(int)originalType].nUnitTexID_naked;
            // Naked uses the entry right after the underwear one, e.g. naked ID 10 gives index 10
            // for underwear and 11 for naked, so that next entry must lie below max.
            texIndex = (int)tex + 1;
        }
        else
        {
            tex = UnitTypeTable.DataArray[(int)type].nUnitTexID;
            texIndex = (int)tex;
        }

        return TextureArray[texIndex];
    }

    //*****************************************************************************
    //
    //*****************************************************************************
}
