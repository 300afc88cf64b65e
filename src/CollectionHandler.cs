/*
 * Shows a collection screen that lists either the slime unit types or the enemy unit types in a
 * fixed 7 by 4 grid of reusable blocks, paging the list one row at a time. Prepare must run first:
 * it links the MainFlow component and builds the 28 blocks. OpenSlimeMode or OpenEnemyMode then
 * picks the array, resets to the top row and shows the screen. The row offset m_nUnitTopOffs is
 * shared state: ChangeTopOffs moves and clamps it, and SetUnitBlock fills the blocks from it. The
 * scroll bar methods read it to place the bar and change it through clicks and drags.
 */
using UnityEngine;

public class CollectionHandler : MonoBehaviour {
    GameObject MainFlowObj;
    MainFlow MainFlowComponent;

    public GameObject NGUI2CameraObject;

    GameObject prefabUnitBlock;
    GameObject[] UnitBlock;
    /// <summary>
    /// Grid size of 7 columns by 4 rows; MAX_UNIT_BLOCK is kept equal to their product (28) so
    /// every visible cell has a block.
    /// </summary>
    int UNIT_BLOCK_NUM_X = 7;
    int UNIT_BLOCK_NUM_Y = 4;
    int MAX_UNIT_BLOCK = 28;

    public UILabel LabelTitle;
    public UILabel LabelBtnBack;

    public GameObject UnitSheet;
    public GameObject UnitWin2;

    bool m_bSlimeMode;

    /// <summary>
    /// Display order of the slime list; its 33 entries fill 5 rows, one more than the grid shows,
    /// so this list scrolls by one row.
    /// </summary>
    UNIT_TYPE[] m_slime_array = {
        UNIT_TYPE.s_zako,
        UNIT_TYPE.s_occupy,
        UNIT_TYPE.s_speed,
        UNIT_TYPE.s_magic,
        UNIT_TYPE.s_betobeton,
        UNIT_TYPE.s_revive,
        UNIT_TYPE.s_revive_inf,
        UNIT_TYPE.s_next,
        UNIT_TYPE.s_divide,
        UNIT_TYPE.s_divide_2,
        UNIT_TYPE.s_fly,
        UNIT_TYPE.s_melt,
        UNIT_TYPE.s_melt_strong,
        UNIT_TYPE.s_warp,
        UNIT_TYPE.s_teleport,
        UNIT_TYPE.s_next_3,
        UNIT_TYPE.s_occupy_strong,
        UNIT_TYPE.s_teleport_3,
        UNIT_TYPE.s_perverted,
        UNIT_TYPE.s_perverted_melt,
        UNIT_TYPE.s_antimagic,
        UNIT_TYPE.s_magicup,
        UNIT_TYPE.s_atup,
        UNIT_TYPE.s_dfup,
        UNIT_TYPE.s_rangeup,
        UNIT_TYPE.s_metal,
        UNIT_TYPE.s_sun,
        UNIT_TYPE.s_irregular,
        UNIT_TYPE.s_atup2,
        UNIT_TYPE.s_dfup2,
        UNIT_TYPE.s_magicup2,
        UNIT_TYPE.s_invisible,
        UNIT_TYPE.s_antimagic2,
    };

    /// <summary>
    /// Display order of the enemy list; its 41 entries make 6 rows, so the grid can scroll down two
    /// rows.
    /// </summary>
    UNIT_TYPE[] m_enemy_array = {
        UNIT_TYPE.farmer,
        UNIT_TYPE.mine,
        UNIT_TYPE.thief_m,
        UNIT_TYPE.thief_w,
        UNIT_TYPE.thief_boss,
        UNIT_TYPE.merchant,
        UNIT_TYPE.girl,
        UNIT_TYPE.sword_m,
        UNIT_TYPE.sword_w,
        UNIT_TYPE.knight,
        UNIT_TYPE.armor,
        UNIT_TYPE.magician,
        UNIT_TYPE.magician2,
        UNIT_TYPE.monk,
        UNIT_TYPE.monk2,
        UNIT_TYPE.ninjya_m,
        UNIT_TYPE.ninjya_w,
        UNIT_TYPE.budo_m,
        UNIT_TYPE.budo_w,
        UNIT_TYPE.arrow,
        UNIT_TYPE.gun,
        UNIT_TYPE.rifle,
        UNIT_TYPE.cannon,
        UNIT_TYPE.king,
        UNIT_TYPE.magicgirl,
        UNIT_TYPE.armor2,
        UNIT_TYPE.golem,
        UNIT_TYPE.monster_p,
        UNIT_TYPE.monster_m,
        UNIT_TYPE.mazoku,
        UNIT_TYPE.lance_m,
        UNIT_TYPE.lance_w,
        UNIT_TYPE.v_guard,
        UNIT_TYPE.v_king,
        UNIT_TYPE.e_mazoku,
        UNIT_TYPE.sage_m,
        UNIT_TYPE.sage_w,
        UNIT_TYPE.monster_s,
        UNIT_TYPE.devil,
        UNIT_TYPE.e_slime,
        UNIT_TYPE.queen,
    };

    int m_nSlimeNum;
    int m_nEnemyNum;

    int m_nUnitNum;
    /// <summary>
    /// Index into the current array of the unit shown in the top-left block; starting at 0 and
    /// moving by UNIT_BLOCK_NUM_X with clamping keeps it a multiple of 7.
    /// </summary>
    int m_nUnitTopOffs;

    public bool m_bScrollAble;
    public GameObject ScrollBarObj;
    public GameObject ScrollBaseObj;
    /// <summary>
    /// Scroll bar geometry in local units: the track runs from m_fScrollBarTop down by
    /// m_fScrollWinHeight, and the bar is never drawn shorter than m_fScrollBarHeightMin.
    /// </summary>
    public float m_fScrollBarTop = 190.0f;
    public float m_fScrollWinHeight = 380.0f;
    public float m_fScrollBarHeightMin = 48.0f;
    float m_fCurrentScrollBarHeight;
    int m_nCurrentLineNum;
    /// <summary>
    /// Running time used only to pulse the bar's alpha in UpdateScrollBar.
    /// </summary>
    public float m_fCounter;
    bool m_bScrollDragging;
    /// <summary>
    /// Pointer distance a drag must cover before the list shifts by one row; set in SetScrollBar.
    /// </summary>
    float m_fCurrentDragBorder;
    Vector3 m_posMouseDown;
    Vector3 m_screenPoint;
    Vector3 m_mouseOffset;

    // start----------------------------
    public void Prepare(GameObject obj)
    {
        MainFlowObj = obj;
        MainFlowComponent = MainFlowObj.GetComponent<MainFlow>();
        m_nSlimeNum = m_slime_array.Length;
        m_nEnemyNum = m_enemy_array.Length;
        
        // The 28 blocks are built once and reused for every list and page; SetUnitBlock only
        // changes their data and visibility.
        prefabUnitBlock = (GameObject)Resources.Load("Prefabs/UnitCollectionBlock");
        UnitBlock = new GameObject[MAX_UNIT_BLOCK];
        for ( int i=0; i<MAX_UNIT_BLOCK; i++ )
        {
            UnitBlock[i] = (GameObject)Instantiate(prefabUnitBlock);
            string strName;
            // Names are zero-padded to two digits, UB_00 to UB_27.
            if (i < 10)
            {
                strName = "UB_0" + i;
            }
            else
            {
                strName = "UB_" + i;
            }
            UnitBlock[i].name = strName;
            UnitBlock[i].transform.parent = UnitSheet.transform;
            // Assigning a parent keeps the world scale, so the local scale is reset to match
            // UnitSheet.
            UnitBlock[i].transform.localScale = Vector3.one;
            UnitBlock[i].GetComponent<UnitCollectionBlock>().Init(this.gameObject, NGUI2CameraObject);
            UnitBlock[i].SetActive(false);
        }

        // The screen stays hidden until one of the Open methods is called.
        this.gameObject.SetActive(false);
    }

    public void OpenSlimeMode()
    {
        MainFlowComponent.nTitleMode = TITLE_MODE.collection;
        m_bSlimeMode = true;
        LabelTitle.text = Strs.GetWord(WORD_ID.word_col_slime);
        LabelBtnBack.text = Strs.GetWord(WORD_ID.word_back);
        // Any detail window left open from an earlier visit is hidden.
        UnitWin2.SetActive(false);
        m_bScrollDragging = false;
        // The count must be set before InitUnitBlock, which uses it for both the blocks and the
        // scroll bar.
        m_nUnitNum = m_nSlimeNum;
        InitUnitBlock();
        this.gameObject.SetActive(true);
    }

    public void OpenEnemyMode()
    {
        MainFlowComponent.nTitleMode = TITLE_MODE.collection;
        m_bSlimeMode = false;
        LabelTitle.text = Strs.GetWord(WORD_ID.word_col_enemy);
        LabelBtnBack.text = Strs.GetWord(WORD_ID.word_back);
        UnitWin2.SetActive(false);
        m_bScrollDragging = false;
        m_nUnitNum = m_nEnemyNum;
        InitUnitBlock();
        this.gameObject.SetActive(true);
    }

    public void InitUnitBlock()
    {
        // Every opening starts at the first row.
        m_nUnitTopOffs = 0;
        SetUnitBlock();
        SetScrollBar();
    }

    public void CheckUnitTopOffs()
    {
        // If the last three visible rows already reach past the end, the offset is clamped so the
        // row holding the final unit sits in the bottom grid row. With 33 slimes, moving from 7 to
        // 14 gives 14+21=35>=33, so the offset becomes (32/7)*7-21 = 28-21 = 7.
        if (m_nUnitTopOffs + (UNIT_BLOCK_NUM_X * (UNIT_BLOCK_NUM_Y-1))  >= m_nUnitNum)
        {
            m_nUnitTopOffs = ((m_nUnitNum - 1) / UNIT_BLOCK_NUM_X) * UNIT_BLOCK_NUM_X - (UNIT_BLOCK_NUM_X * (UNIT_BLOCK_NUM_Y - 1));
        }
        // Lists of four rows or fewer make the formula negative, so the top row is kept.
        if (m_nUnitTopOffs<0)
        {
            m_nUnitTopOffs = 0;
        }
    }

    public void SetUnitBlock()
    {
        for (int i = 0; i < MAX_UNIT_BLOCK; i++)
        {
            // Slot i shows array entry i plus the offset. Slots past the end of the list are
            // hidden, such as the last two blocks when the slimes are at offset 7.
            if (i + m_nUnitTopOffs < m_nUnitNum)
            {
                if (m_bSlimeMode)
                {
                    UnitBlock[i].GetComponent<UnitCollectionBlock>().SetData(i, m_slime_array[i + m_nUnitTopOffs], true);
                }
                else
                {
                    UnitBlock[i].GetComponent<UnitCollectionBlock>().SetData(i, m_enemy_array[i + m_nUnitTopOffs], false);
                }
                UnitBlock[i].SetActive(true);
            }
            else
            {
                UnitBlock[i].SetActive(false);
            }
        }
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
    }

    public void PushBackButton()
    {
        // Back first dismisses an open detail window and stays on this screen; only a second press
        // returns to the collection root.
        if (UnitWin2.activeInHierarchy)
        {
            UnitWin2.GetComponent<UnitWinHandler2>().Close();
            return;
        }

        AudioHandler.se.PlayOneShot(SEID.cancel, 1.0f);
        this.gameObject.GetComponent<ButtonColor>().ResetButtonColor();
        Close();
        MainFlowComponent.OpenCollectionRoot();
    }

    public void OpenUnitWin2(UNIT_TYPE type)
    {
        AudioHandler.se.PlayOneShot(SEID.click, 1.0f);
        UnitWin2.GetComponent<UnitWinHandler2>().Open(type);
    }

    public void ChangeTopOffs(bool bUp)
    {
        // bUp moves one row toward the start of the list. The blocks are refilled only when
        // clamping leaves a real change, and placing the scroll bar is left to the caller.
        int prev = m_nUnitTopOffs;

        if (bUp)
        {
            m_nUnitTopOffs -= UNIT_BLOCK_NUM_X;
        }
        else
        {
            m_nUnitTopOffs += UNIT_BLOCK_NUM_X;
        }
        CheckUnitTopOffs();

        if (prev != m_nUnitTopOffs)
        {
            SetUnitBlock();
        }
    }


    // Scroll Bar ------------
    public void SetScrollBar()
    {
        // Row count rounded up: 33 slimes give (33+6)/7 = 5 rows.
        m_nCurrentLineNum = (m_nUnitNum + UNIT_BLOCK_NUM_X - 1) / UNIT_BLOCK_NUM_X;
        // Four rows or fewer fit the grid, so the bar, its track and all scroll input are turned
        // off.
        if (m_nCurrentLineNum <= UNIT_BLOCK_NUM_Y)
        {
            ScrollBarObj.SetActive(false);
            ScrollBaseObj.SetActive(false);
            m_bScrollAble = false;
        }
        else
        {
            // Bar length is the visible share of the rows: 4/5 of 380 gives 304 for the slimes and
            // 4/6 gives about 253 for the enemies, with 48 as the floor for long lists.
            float fRate = ((float)UNIT_BLOCK_NUM_Y) / ((float)m_nCurrentLineNum);
            m_fCurrentScrollBarHeight = m_fScrollWinHeight * fRate;
            if (m_fCurrentScrollBarHeight < m_fScrollBarHeightMin)
            {
                m_fCurrentScrollBarHeight = m_fScrollBarHeightMin;
            }
            Extension.SetLocalScaleY(ScrollBarObj.transform, m_fCurrentScrollBarHeight / m_fScrollWinHeight);
            // One row's share of the track height, divided by the camera's orthographic size,
            // becomes the threshold that UpdateScrollBar compares with pointer movement.
            m_fCurrentDragBorder = m_fScrollWinHeight / m_nCurrentLineNum;
            m_fCurrentDragBorder = m_fCurrentDragBorder / NGUI2CameraObject.camera.orthographicSize;

            SetScrollBarPos();

            ScrollBarObj.SetActive(true);
            ScrollBaseObj.SetActive(true);
            m_bScrollAble = true;
        }
    }

    void SetScrollBarPos()
    {
        float fRate, fBotEdge, fLocalPosY;
        // Maps the top row index to a bar position: row 0 puts the bar's top at m_fScrollBarTop,
        // and the last reachable row puts its bottom at the track's bottom. For the slimes at
        // offset 7 this is row 1 of 1 with free travel 380-304 = 76, so y = 190-76 = 114.
        int i = m_nUnitTopOffs / UNIT_BLOCK_NUM_X;
        fRate = ((float)i) / ((float)m_nCurrentLineNum - (float)UNIT_BLOCK_NUM_Y);
        fBotEdge = m_fScrollWinHeight - m_fCurrentScrollBarHeight;
        fLocalPosY = m_fScrollBarTop - fBotEdge*fRate;
        Extension.SetLocalPositionY(ScrollBarObj.transform, fLocalPosY);
    }

    public void PressScrollBar()
    {
        m_bScrollDragging = true;
        m_posMouseDown = Input.mousePosition;
        // Stores the world-space offset between the bar and the pointer so the dragged bar keeps
        // its grip point instead of jumping to the pointer.
        m_screenPoint = NGUI2CameraObject.camera.WorldToScreenPoint(ScrollBarObj.transform.position);
        m_mouseOffset = ScrollBarObj.transform.position - NGUI2CameraObject.camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, m_screenPoint.z));
    }

    public void ReleaseScrollBar()
    {
        m_bScrollDragging = false;
        // Snaps the bar from wherever the drag left it to the position of the current top row.
        SetScrollBarPos();
    }

    public void PushScrollBarBase()
    {
        // Track clicks are ignored while the bar is being dragged.
        if (m_bScrollDragging) return;

        m_posMouseDown = Input.mousePosition;
        m_screenPoint = NGUI2CameraObject.camera.WorldToScreenPoint(ScrollBarObj.transform.position);
        m_mouseOffset = ScrollBarObj.transform.position - NGUI2CameraObject.camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, m_screenPoint.z));
        // A negative offset means the click was above the bar's position, so the list moves up one
        // row; otherwise it moves down.
        if (m_mouseOffset.y < 0)
        {
            ChangeTopOffs(true);
        }
        else
        {
            ChangeTopOffs(false);
        }
        SetScrollBarPos();
    }

    void UpdateScrollBar()
    {
        m_fCounter += Time.deltaTime;

        // Pulses the bar's alpha between 0.5 and 1.0 while keeping it blue.
        ScrollBarObj.GetComponent<UISprite>().color = new Color(0.0f, 0.0f, 1.0f, 0.75f + 0.25f * Mathf.Sin(m_fCounter * 3));

        if (m_bScrollDragging)
        {
            // Screen-space pointer travel since the last row step, counting only its vertical
            // part.
            Vector3 v = m_posMouseDown - Input.mousePosition;
            v.x = 0.0f;
            Vector3 sp = new Vector3(Input.mousePosition.x, Input.mousePosition.y, m_screenPoint.z);
            Vector3 wp = NGUI2CameraObject.camera.ScreenToWorldPoint(sp);
            Vector3 tp = wp + m_mouseOffset;
            // The bar follows the pointer vertically only and is then clamped to the track: its
            // top no higher than m_fScrollBarTop and its bottom no lower than the track's bottom,
            // which is 114 for the 304-high slime bar.
            tp.x = ScrollBarObj.transform.position.x;
            ScrollBarObj.transform.position = tp;

            if (ScrollBarObj.transform.localPosition.y > m_fScrollBarTop)
            {
                Extension.SetLocalPositionY(ScrollBarObj.transform, m_fScrollBarTop);
            }
            float y = m_fScrollBarTop - m_fScrollWinHeight + m_fCurrentScrollBarHeight;
            if (ScrollBarObj.transform.localPosition.y < y)
            {
                Extension.SetLocalPositionY(ScrollBarObj.transform, y);
            }

            // Each time the travel passes the threshold, the list moves one row, downward when the
            // pointer moved down. PressScrollBar then resets the start point, so the next row
            // needs another full threshold.
            if (v.magnitude > m_fCurrentDragBorder)
            {
                if (v.y > 0)
                {
                    ChangeTopOffs(false);
                }
                else
                {
                    ChangeTopOffs(true);
                }
                PressScrollBar();
            }
        }
    }

    void Update()
    {
        // The bar is active only for lists taller than the grid, so shorter lists skip both the
        // scroll logic and the pulse.
        if (ScrollBarObj.activeInHierarchy)
        {
            UpdateScrollBar();
        }
    }
}
