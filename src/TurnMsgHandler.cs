using UnityEngine;

/// <summary>
/// Animated banner announcing whose turn it is. Nine letter sprites slide in one after another,
/// pause, then speed off.
/// </summary>
public class TurnMsgHandler : MonoBehaviour {

    private bool  m_bSlimeTurn;
    private float m_fDispCounter;

    private int   m_nLabelMsgNum = 9;
    public GameObject[] LabelMsg;
    public GameObject   prefabMsg;

    public float m_fMsgApproachRate = 0.97f;
    public float m_fMsgLeaveRate    = 40.0f;
    public float m_fMsgInTime       = 1.5f;
    public float m_fMsgOutTime      = 1.5f;
    public float m_fMsgInterval     = 0.12f;

    /// <summary>
    /// These arrays need at least m_nLabelMsgNum entries each. Entry i belongs to label i in both
    /// the sprite lists and the target X list.
    /// </summary>
    static public string[] turn_string_slime = { "sl_s", "sl_l", "sl_i", "sl_m", "sl_e", "sl_t", "sl_u", "sl_r", "sl_n" };
    static public string[] turn_string_enemy = { "en_e", "en_n", "en_e", "en_m", "en_y", "en_t", "en_u", "en_r", "en_n" };
    static public float[]  turn_string_posX = { -232.0f, -184.0f, -136.0f, -88.0f, -40.0f, 24.0f, 72.0f, 120.0f, 168.0f };


    void Awake()
    {
        // The labels are created once here and reused by every StartDisp.
        LabelMsg = new GameObject[m_nLabelMsgNum];

        for ( int i = 0; i < m_nLabelMsgNum; i++ ) {
            LabelMsg[i] = (GameObject)Instantiate( prefabMsg );
            LabelMsg[i].transform.parent = gameObject.transform;
            LabelMsg[i].transform.localPosition = new Vector3( 560.0f, 0.0f, 0.0f );
            LabelMsg[i].transform.localScale = Vector3.one;
            // Depth falls with i, so each earlier letter draws over the one that follows it.
            LabelMsg[i].GetComponent<UISprite>().depth = 20 - i;
            LabelMsg[i].SetActive( false );
        }

        // Starts hidden so Update does not run until StartDisp shows it.
        gameObject.SetActive( false );
    }


    public void StartDisp( bool bSlimeTurn )
    {
        m_bSlimeTurn = bSlimeTurn;

        m_fDispCounter = 0;

        for ( int i = 0; i < m_nLabelMsgNum; i++ ) {
            if ( m_bSlimeTurn ) {
                LabelMsg[i].GetComponent<UISprite>().spriteName = turn_string_slime[i];
            }
            else {
                LabelMsg[i].GetComponent<UISprite>().spriteName = turn_string_enemy[i];
            }
            // Every label restarts at the same X, so a banner already running is cut off and
            // begins again.
            LabelMsg[i].transform.SetLocalPositionX( 640.0f );
            LabelMsg[i].SetActive( true );
        }

        gameObject.SetActive( true );
    }


    void Update()
    {
        m_fDispCounter += Time.deltaTime;

        int finish_num = 0;
        float fMsgX;

        for ( int i = 0; i < m_nLabelMsgNum; i++ ) {
            // Label i starts i * 0.12 s later. The last label (i = 8) starts at 0.96 s and
            // finishes at 0.96 + 1.5 + 1.5 = 3.96 s.
            float fTimeCount = m_fDispCounter - ( i * m_fMsgInterval );

            if ( fTimeCount < 0.0f ) {
                fMsgX = 640.0f;
            }
            else if ( fTimeCount < m_fMsgInTime ) {
                fMsgX = EtcFunc.SmoothFloat( LabelMsg[i].transform.localPosition.x, turn_string_posX[i], m_fMsgApproachRate, 0.00001f );
            }
            else if ( fTimeCount < m_fMsgInTime + m_fMsgOutTime ) {
                // The step is 40^(seconds into leave) units per frame, so 1 at the start of the
                // leave and 40 a second later. The letters accelerate off.
                fMsgX = LabelMsg[i].transform.localPosition.x - Mathf.Pow( m_fMsgLeaveRate, fTimeCount - m_fMsgInTime );
            }
            else {
                fMsgX = -640.0f;
                finish_num++;
            }

            LabelMsg[i].transform.SetLocalPositionX( fMsgX );
        }

        // Once every label has passed its leave phase, the banner hides itself, which also stops
        // Update.
        if ( finish_num == m_nLabelMsgNum ) {
            gameObject.SetActive( false );
        }
    }
    
}
