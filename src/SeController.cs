using UnityEngine;

/// <summary>
/// Walk and charge loops share one AudioSource, so at most one loops at a time. Starting either
/// replaces the other.
/// </summary>
public class SeController : MonoBehaviour
{		
	public float fVolumeBase = 1.0f;	//音量基準

	private AudioSource audioSource; //ループSE用audio
	private AudioClip[] seTable; //SE管理用

	void Awake()
	{
		// Needs an AudioSource on the same GameObject, or the next line throws.
		audioSource = gameObject.GetComponent<AudioSource> ();
		audioSource.volume = fVolumeBase;
		
		// SE割り当て
		seTable = new AudioClip[(int)SEID.TBLMAX];
		// Resources.Load returns null when no asset exists at the path, so a misnamed file leaves
		// a null slot rather than failing here.
		seTable[(int)SEID.CLICK] = (AudioClip)Resources.Load( "sound/SE/click" );
		seTable[(int)SEID.SE_OK] = (AudioClip)Resources.Load( "sound/SE/ok" );
		seTable[(int)SEID.SE_CANCEL] = (AudioClip)Resources.Load( "sound/SE/cancel" );
		seTable[(int)SEID.SE_START] = (AudioClip)Resources.Load( "sound/SE/start" );
		seTable[(int)SEID.SE_SWIPE] = (AudioClip)Resources.Load( "sound/SE/swipe" );
		seTable[(int)SEID.SE_PAUSE] = (AudioClip)Resources.Load( "sound/SE/pause" );
		seTable[(int)SEID.WALK] = (AudioClip)Resources.Load( "sound/SE/walk" );
		seTable[(int)SEID.JUMP] = (AudioClip)Resources.Load( "sound/SE/jump" );
		seTable[(int)SEID.WARP] = (AudioClip)Resources.Load( "sound/SE/warp" );
		seTable[(int)SEID.LAND] = (AudioClip)Resources.Load( "sound/SE/land" );
		seTable[(int)SEID.DEAD] = (AudioClip)Resources.Load( "sound/SE/dead" );
		seTable[(int)SEID.AT_ARROW] = (AudioClip)Resources.Load( "sound/SE/at_arrow" );
		seTable[(int)SEID.AT_SWORD] = (AudioClip)Resources.Load( "sound/SE/at_sword" );
		seTable[(int)SEID.AT_CANNON] = (AudioClip)Resources.Load( "sound/SE/at_cannon" );
		seTable[(int)SEID.AT_RIFLE] = (AudioClip)Resources.Load( "sound/SE/at_rifle" );
		seTable[(int)SEID.AT_MAGIC] = (AudioClip)Resources.Load( "sound/SE/at_magic" );
		seTable[(int)SEID.POW_UP] = (AudioClip)Resources.Load( "sound/SE/powup" );
		seTable[(int)SEID.POW_DOWN] = (AudioClip)Resources.Load( "sound/SE/powdown" );
		seTable[(int)SEID.RECOVER] = (AudioClip)Resources.Load( "sound/SE/recover" );
		seTable[(int)SEID.OCCUPY_JUMP] = (AudioClip)Resources.Load( "sound/SE/occupy_jump" );
		seTable[(int)SEID.OCCUPY_M_S] = (AudioClip)Resources.Load( "sound/SE/occupy_m_s" );
		seTable[(int)SEID.OCCUPY_M_F] = (AudioClip)Resources.Load( "sound/SE/occupy_m_f" );
		seTable[(int)SEID.OCCUPY_W_S] = (AudioClip)Resources.Load( "sound/SE/occupy_w_s" );
		seTable[(int)SEID.OCCUPY_W_F] = (AudioClip)Resources.Load( "sound/SE/occupy_w_f" );
		seTable[(int)SEID.OCCUPY_SUCCESS] = (AudioClip)Resources.Load( "sound/SE/occupy_success" );
		seTable[(int)SEID.OCCUPY_NG] = (AudioClip)Resources.Load( "sound/SE/occupy_ng" );
		seTable[(int)SEID.OCCUPY_M_F2] = (AudioClip)Resources.Load( "sound/SE/occupy_m_f2" );
		seTable[(int)SEID.OCCUPY_W_F2] = (AudioClip)Resources.Load( "sound/SE/occupy_w_f2" );
		seTable[(int)SEID.TA_TA_BUTYA01] = (AudioClip)Resources.Load( "sound/SE/ta_ta_butya01" );
		seTable[(int)SEID.TA_TA_VOM01] = (AudioClip)Resources.Load( "sound/SE/ta_ta_vom01" );
		seTable[(int)SEID.SE_WIN] = (AudioClip)Resources.Load( "sound/SE/win" );
		seTable[(int)SEID.SE_LOST] = (AudioClip)Resources.Load( "sound/SE/lost" );
		seTable[(int)SEID.SE_PRIZE] = (AudioClip)Resources.Load( "sound/SE/prize" );
		seTable[(int)SEID.SE_LVUP] = (AudioClip)Resources.Load( "sound/SE/lvup" );
		seTable[(int)SEID.SE_CHARGE] = (AudioClip)Resources.Load( "sound/SE/charge" );
		seTable[(int)SEID.SE_GEM] = (AudioClip)Resources.Load( "sound/SE/gem" );
	}
	
	//オーディオクリップを引いて鳴らす
	public void PlayOneShot( SEID id, float vol = 1.0f )
	{
		// Muting only blocks new sounds; any loop already playing keeps going until a Stop call.
		if( GameData.m_bSeON == false ) return;
		
		// Final volume is the per-call volume times the base, e.g. 0.5 × 0.8 = 0.4.
		audio.PlayOneShot( seTable[(int)id], vol * fVolumeBase );
	}
	
	public void StartWalkSE( float vol = 1.0f )
	{
		if( GameData.m_bSeON == false ) return;
		// SE再生
		audioSource.clip = seTable[(int)SEID.WALK];
		audioSource.volume = vol * fVolumeBase;
		audioSource.loop = true;		// ループ再生
		audioSource.Play();
	}
	
	public void StopWalkSE()
	{
		// This is not gated by the SE setting, so a loop can still be stopped after sound is
		// switched off. It stops whichever loop is playing, walk or charge.
		audioSource.Stop();
	}
	
	
	public void StartChargeSE( float vol = 1.0f )
	{
		if( GameData.m_bSeON == false ) return;
		// SE再生
		audioSource.clip = seTable[(int)SEID.SE_CHARGE];
		audioSource.volume = vol * fVolumeBase;
		audioSource.loop = true;		// ループ再生
		audioSource.Play();
	}
	
	public void StopChargeSE()
	{
		// Stops whichever loop is playing, even if it is the walk sound.
		audioSource.Stop();
	}
	
	public void StopAllSE()
	{
		audioSource.Stop();	
	}
}
