/*
 * Runs a paged tutorial popup. OpenWin maps a TUTORIAL_MSG_ID to a fixed start offset and page
 * count in the tutorial string table. It then sizes the background sheet, places the title and
 * message labels from the font scales, picks a title by ID range and shows the first page.
 * ClickWin turns pages but ignores clicks within half a second of the last page shown, timed by
 * the counter Update accumulates. After the last page it hides the window and hands control to
 * BattleFlow, which restarts, goes to results or checks tips depending on the ID range.
 */
using UnityEngine;

public class TutorialWinHandler : MonoBehaviour {

    BattleFlow BattleFlowComponent;

    public UILabel LabelMes;
    public UILabel LabelTitle;

    public UISprite SpriteSheet;

    int   m_nMsgID;
    int   m_nStrOffs;
    int   m_nPageNum;
    int   m_nPageNo;
    float m_fCounter;

    public void OpenWin( int nID, GameObject parentObj )
    {
        BattleFlowComponent = parentObj.GetComponent<BattleFlow>();
        m_nMsgID = nID;

        // Offsets run contiguously: each is the previous offset plus the previous page count (0+1
        // = 1, 1+3 = 4, 4+3 = 7, and so on). An ID with no case keeps the offset and page count
        // from the previous open.
        switch ( nID ) {
            case (int)TUTORIAL_MSG_ID.FW_CAPTURE:
                m_nStrOffs = 0;
                m_nPageNum = 1;
                break;
            case (int)TUTORIAL_MSG_ID.FIRST_WIN:
                m_nStrOffs = 1;
                m_nPageNum = 3;
                break;
            case (int)TUTORIAL_MSG_ID.SECOND_WIN:
                m_nStrOffs = 4;
                m_nPageNum = 3;
                break;
            case (int)TUTORIAL_MSG_ID.THIRD_WIN:
                m_nStrOffs = 7;
                m_nPageNum = 3;
                break;
            case (int)TUTORIAL_MSG_ID.NORMAL_WIN:
                m_nStrOffs = 10;
                m_nPageNum = 1;
                break;
            case (int)TUTORIAL_MSG_ID.HARD_WIN:
                m_nStrOffs = 11;
                m_nPageNum = 1;
                break;
            case (int)TUTORIAL_MSG_ID.BEFORE_LOST:
                m_nStrOffs = 12;
                m_nPageNum = 3;
                break;
            case (int)TUTORIAL_MSG_ID.FIRST_LOST:
                m_nStrOffs = 15;
                m_nPageNum = 1;
                break;
            case (int)TUTORIAL_MSG_ID.GAMEOVER:
                m_nStrOffs = 16;
                m_nPageNum = 2;
                break;
            case (int)TUTORIAL_MSG_ID.HELP_TIMEUp:
                m_nStrOffs = 18;
                m_nPageNum = 1;
                break;
        }

        m_nPageNo = 0;

        float fTitleScale = EtcFunc.GetOptimizedFontScale( 3.34f );
        LabelTitle.gameObject.transform.localScale = new Vector3( fTitleScale, fTitleScale, 1.0f );

        float fMesScale = EtcFunc.GetOptimizedFontScale( 2.51f );
        LabelMes.gameObject.transform.localScale = new Vector3( fMesScale, fMesScale, 1.0f );

        // With fMesScale = 1 the width is 210 + 60 = 270.
        float sprite_width = 21.0f * 10.0f * fMesScale + 60.0f;
        SpriteSheet.GetComponent<UIWidget>().width = Mathf.CeilToInt( sprite_width );

        // With both scales at 1: 99 + 10 + 70 = 179.
        float sprite_height = 9.9f * 10.0f * fMesScale + fTitleScale * 10.0f + 70.0f;
        SpriteSheet.GetComponent<UIWidget>().height = Mathf.CeilToInt( sprite_height );

        // The title sits below the sheet's top edge. With scales of 1: 179 × 0.5 − 5 − 23 = 61.5.
        sprite_height = sprite_height * 0.5f - fTitleScale * 5.0f - 23.0f;
        LabelTitle.gameObject.transform.SetLocalPositionY( sprite_height );

        // The message sits below the title. With scales of 1: 61.5 − 5 − 8 = 48.5.
        sprite_height = sprite_height - fTitleScale * 5.0f - 8.0f;
        LabelMes.gameObject.transform.SetLocalPositionY( sprite_height );

        sprite_width = 21.0f * 10.0f * fMesScale * 0.5f;
        // Left-aligns the message with half its line width, -105 * fMesScale.
        LabelMes.gameObject.transform.SetLocalPositionX( -sprite_width );

        // Depends on the enum's numeric order. IDs at or above FIRST_LOST get the lost title,
        // those from NORMAL_WIN up get the win title, and lower IDs get the plain tutorial title.
        // ClickWin uses the same bands.
        if ( m_nMsgID >= (int)TUTORIAL_MSG_ID.FIRST_LOST ) {
            LabelTitle.text = Strs.GetWord( WORD_ID.word_tut_lost );
        }
        else if ( m_nMsgID >= (int)TUTORIAL_MSG_ID.NORMAL_WIN ) {
            LabelTitle.text = Strs.GetWord( WORD_ID.word_tut_win );
        }
        else {
            LabelTitle.text = Strs.GetWord( WORD_ID.word_tut_title );
        }

        LabelMes.text = Strs.GetTutorialStr( m_nStrOffs + m_nPageNo );

        m_fCounter = 0;
    }


    public void ClickWin()
    {
        // Clicks less than 0.5 s after opening or after the last page change are ignored, so one
        // quick double click can't skip a page.
        if ( m_fCounter < 0.5f ) return;

        // 次のページへ
        m_nPageNo++;

        if ( m_nPageNo >= m_nPageNum ) {
            // 次のページがなければ、ウィンドウを閉じる

            gameObject.SetActive( false );

            if ( m_nMsgID >= (int)TUTORIAL_MSG_ID.FIRST_LOST ) {
                // 再挑戦へ
                BattleFlowComponent.RestartGame();
            }
            else if ( m_nMsgID >= (int)TUTORIAL_MSG_ID.NORMAL_WIN ) {
                // 結果画面へ
                BattleFlowComponent.GoResult();
            }
            else {
                // Lower IDs return to the battle through the tips check instead of ending it.
                BattleFlowComponent.CheckTutorialTips();
            }
        }
        else {
            LabelMes.text = Strs.GetTutorialStr( m_nStrOffs + m_nPageNo );
            m_fCounter = 0;
        }
    }


    void Update()
    {
        // Counts only while the window object is active.
        m_fCounter += Time.deltaTime;
    }
    
}
