/*
 * Loads a fixed set of sound-effect clips into an array indexed by SEID during Awake, then plays
 * them on request. Single effects go through PlayOneShot, and the looping walk or charge sounds go
 * through one AudioSource that the Start and Stop methods share. Every play path returns early
 * when GameData.m_bSeON is false, and every volume is the caller's value times fVolumeBase. Awake
 * must run before any play call, because the table and the source are set there.
 */
using UnityEngine;

public class SeController : MonoBehaviour
{		
	/// <summary>
	/// Multiplier applied to every requested volume; for example, vol 0.5 with base 0.8 plays at
	/// 0.4.
	/// </summary>
	public float fVolumeBase = 1.0f;	//音量基準

	/// <summary>
	/// The one looping channel: starting walk or charge replaces whatever clip it held, so only one
	/// loop sounds at a time.
	/// </summary>
	private AudioSource audioSource; //ループSE用audio
	/// <summary>
	/// Sized to SEID.MAX, so each SEID value below MAX is a valid index; an id with no Load line
	/// below stays null.
	/// </summary>
	private AudioClip[] seTable; //SE管理用

	void Awake()
	{
		// Expects an AudioSource on the same GameObject.
		audioSource = gameObject.GetComponent<AudioSource> ();
		audioSource.volume = fVolumeBase;
		
		// SE割り当て
		seTable = new AudioClip[(int)SEID.MAX];
		// Each path is relative to a Resources folder, and the file name need not match the SEID
		// name, as with battle_arrow and at_arrow.
		seTable[(int)SEID.click] = (AudioClip)Resources.Load( "sound/SE/click" );
		seTable[(int)SEID.ok] = (AudioClip)Resources.Load( "sound/SE/ok" );
		seTable[(int)SEID.cancel] = (AudioClip)Resources.Load( "sound/SE/cancel" );
		seTable[(int)SEID.start] = (AudioClip)Resources.Load( "sound/SE/start" );
		seTable[(int)SEID.swipe] = (AudioClip)Resources.Load( "sound/SE/swipe" );
		seTable[(int)SEID.pause] = (AudioClip)Resources.Load( "sound/SE/pause" );
		seTable[(int)SEID.walk] = (AudioClip)Resources.Load( "sound/SE/walk" );
		seTable[(int)SEID.jump] = (AudioClip)Resources.Load( "sound/SE/jump" );
		seTable[(int)SEID.warp] = (AudioClip)Resources.Load( "sound/SE/warp" );
		seTable[(int)SEID.land] = (AudioClip)Resources.Load( "sound/SE/land" );
		seTable[(int)SEID.dead] = (AudioClip)Resources.Load( "sound/SE/dead" );
		seTable[(int)SEID.battle_arrow] = (AudioClip)Resources.Load( "sound/SE/at_arrow" );
		seTable[(int)SEID.battle_sword] = (AudioClip)Resources.Load( "sound/SE/at_sword" );
		seTable[(int)SEID.battle_cannon] = (AudioClip)Resources.Load( "sound/SE/at_cannon" );
		seTable[(int)SEID.battle_rifle] = (AudioClip)Resources.Load( "sound/SE/at_rifle" );
		seTable[(int)SEID.battle_magic] = (AudioClip)Resources.Load( "sound/SE/at_magic" );
		seTable[(int)SEID.status_up] = (AudioClip)Resources.Load( "sound/SE/powup" );
		seTable[(int)SEID.status_down] = (AudioClip)Resources.Load( "sound/SE/powdown" );
		seTable[(int)SEID.recover] = (AudioClip)Resources.Load( "sound/SE/recover" );
		seTable[(int)SEID.occupy_jump] = (AudioClip)Resources.Load( "sound/SE/occupy_jump" );
		seTable[(int)SEID.occupy_m_s] = (AudioClip)Resources.Load( "sound/SE/occupy_m_s" );
		seTable[(int)SEID.occupy_m_f] = (AudioClip)Resources.Load( "sound/SE/occupy_m_f" );
		seTable[(int)SEID.occupy_w_s] = (AudioClip)Resources.Load( "sound/SE/occupy_w_s" );
		seTable[(int)SEID.occupy_w_f] = (AudioClip)Resources.Load( "sound/SE/occupy_w_f" );
		seTable[(int)SEID.occupy_success] = (AudioClip)Resources.Load( "sound/SE/occupy_success" );
		seTable[(int)SEID.occupy_ng] = (AudioClip)Resources.Load( "sound/SE/occupy_ng" );
		seTable[(int)SEID.occupy_m_f2] = (AudioClip)Resources.Load( "sound/SE/occupy_m_f2" );
		seTable[(int)SEID.occupy_w_f2] = (AudioClip)Resources.Load( "sound/SE/occupy_w_f2" );
		seTable[(int)SEID.possession_1] = (AudioClip)Resources.Load( "sound/SE/ta_ta_butya01" );
		seTable[(int)SEID.possession_2] = (AudioClip)Resources.Load( "sound/SE/ta_ta_vom01" );
		seTable[(int)SEID.win] = (AudioClip)Resources.Load( "sound/SE/win" );
		seTable[(int)SEID.lose] = (AudioClip)Resources.Load( "sound/SE/lost" );
		seTable[(int)SEID.prize] = (AudioClip)Resources.Load( "sound/SE/prize" );
		seTable[(int)SEID.lvup] = (AudioClip)Resources.Load( "sound/SE/lvup" );
		seTable[(int)SEID.charge] = (AudioClip)Resources.Load( "sound/SE/charge" );
		seTable[(int)SEID.gem] = (AudioClip)Resources.Load( "sound/SE/gem" );
	}
	
	//オーディオクリップを引いて鳴らす
	public void PlayOneShot( SEID id, float vol = 1.0f )
	{
		// A muted effect is skipped, not queued for later.
		if( GameData.m_bSeON == false ) return;
		
		audio.PlayOneShot( seTable[(int)id], vol * fVolumeBase );
	}
	
	public void StartWalkSE( float vol = 1.0f )
	{
		if( GameData.m_bSeON == false ) return;
		// SE再生
		audioSource.clip = seTable[(int)SEID.walk];
		// Replaces the base volume set in Awake for as long as this loop plays.
		audioSource.volume = vol * fVolumeBase;
		// Without this flag the clip would play once and stop.
		audioSource.loop = true;		// ループ再生
		audioSource.Play();
	}
	
	public void StopWalkSE()
	{
		// Stops the shared source whatever it is playing, so this also ends a charge loop. There
		// is no mute check, so stopping still works after SE is turned off.
		audioSource.Stop();
	}
	
	
	public void StartChargeSE( float vol = 1.0f )
	{
		if( GameData.m_bSeON == false ) return;
		// SE再生
		audioSource.clip = seTable[(int)SEID.charge];
		audioSource.volume = vol * fVolumeBase;
		audioSource.loop = true;		// ループ再生
		audioSource.Play();
	}
	
	/// <summary>
	/// Same as StopWalkSE; the source holds whichever loop started last.
	/// </summary>
	public void StopChargeSE()
	{
		audioSource.Stop();
	}
	
	/// <summary>
	/// Halts the shared looping source, like the other stop methods.
	/// </summary>
	public void StopAllSE()
	{
		audioSource.Stop();	
	}
}
