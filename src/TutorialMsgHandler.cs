/*
 * Builds an index over the tutorial message strings from Strs. Each message is a run of page
 * entries ended by an "E" entry, and the table ends with "F". PrepareData must run before either
 * getter, since it fills the two arrays they read: each message's first offset and its page count,
 * for up to nine messages.
 */
using UnityEngine;

public static class TutorialMsgHandler
{
    static private int[] nTutorialMsgTopOffs;
    static private int[] nTutorialMsgPageNum;

    static public void PrepareData()
    {
        nTutorialMsgTopOffs = new int[ 9 ];
        nTutorialMsgPageNum = new int[ 9 ];

        int nMsgNo = 0;
        int nOffs = 0;

        while ( true ) {
            nTutorialMsgTopOffs[nMsgNo] = nOffs;

            int nPageNum = 0;

            while ( true ) {
                string strEntry = Strs.GetTutorialMsgStr( nOffs );

                nOffs++;
                nPageNum++;

                if ( strEntry == "E" ) {
                    // Minus one leaves out the "E" marker. Entries A, B, E give 2 pages, and the
                    // next message starts at offset 3.
                    nTutorialMsgPageNum[nMsgNo] = nPageNum - 1;
                    nMsgNo++;
                    break;
                }
            }

            string strNext = Strs.GetTutorialMsgStr( nOffs );

            // 最終行ならループを抜ける
            if ( strNext == "F" ) {
                break;
            }

            // 配列数を超えないかをチェック
            if ( nMsgNo >= 9 ) {
                Debug.Log( "Error - MAX_TUTORIAL_MSG_ID" );
                break;
            }
        }
    }


    static public int GetTutorialMsgPageNum( int id )
    {
        return nTutorialMsgPageNum[id];
    }


    static public string GetTutorialMsg( int id, int page )
    {
        // Page 0 is the entry at the message's first offset.
        return Strs.GetTutorialMsgStr( nTutorialMsgTopOffs[id] + page );
    }

}
