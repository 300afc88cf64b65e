/*
 * Plays one looping background track at a time from a clip table that Awake fills and that is
 * indexed by BGMID. StartBgm only reserves a track and a delay. Update first runs any fade-out to
 * silence, then counts the delay down and calls StartReservedBGM, so a switch waits for the fade
 * plus the delay. Pause, restart and stop all act on the same AudioSource and keep the isPause,
 * bFadeOut and bWaitReserved flags in step with it.
 */
using UnityEngine;

public class BgmController : MonoBehaviour
{
	public float			fVolumeBase		= 0.5f;
	
	private AudioSource 	audioSource		= null;
	/// <summary>
	/// There is one slot per BGMID value below MAX, and any slot Awake does not assign stays null.
	/// </summary>
	private AudioClip[]		bgmTable		= null;
	private BGMID			m_nCurrentBGMID;
	
	private BGMID		m_nReservedBGMID;		
	private bool		bWaitReserved		= false;
	/// <summary>
	/// Seconds left before the reserved track starts. Update counts it down only while no fade is
	/// running.
	/// </summary>
	private float		m_fPlayDelay		= 0;
	
	//FadeOut---------------
	private bool		bFadeOut			= false;	
	private float		fFadeOutCounter		= 0;			
	private float		fFadeOutTime		= 0;	
	//----------------------

	private bool		isPause				= false;
	
	//-------------------------------------------------
	void Awake()
	{
		// initializ parameter
		this.audioSource			= this.gameObject.GetComponent<AudioSource>();
		this.audioSource.volume	= this.fVolumeBase;
		
		// bgm load
		this.bgmTable	= new AudioClip[(int)BGMID.MAX];
		this.bgmTable[(int)BGMID.title] = (AudioClip)Resources.Load("sound/BGM/title");
		this.bgmTable [(int)BGMID.battle_plane]	= (AudioClip)Resources.Load("sound/BGM/battle_plane");		
		this.bgmTable [(int)BGMID.battle_town] = (AudioClip)Resources.Load("sound/BGM/battle_town");				
		this.bgmTable [(int)BGMID.battle_castle]	= (AudioClip)Resources.Load("sound/BGM/battle_castle");				
		this.bgmTable[(int)BGMID.battle_cave]	= (AudioClip)Resources.Load("sound/BGM/battle_cave");		
		this.bgmTable [(int)BGMID.ending]	= (AudioClip)Resources.Load("sound/BGM/ending");		

		this.bFadeOut		= false;
		this.bWaitReserved 	= false;
		this.isPause		= false;
	}	
	
	//--------------------    外　部　設　定    ------------------
	public void StartBgm( BGMID id, float delay = 1.0f ){

		// With music switched off in game data the request is dropped and nothing is reserved.
		if( GameData.m_bBgmON == false ){
			return;	
		}

		// A playing or paused track is kept when it is the same id; a playing one is otherwise faded
		// over 0.5s before the reserved track starts.
		if( this.audioSource.isPlaying == true || this.isPause == true ){

			// 同じＢＧＭの可能性
			if( this.m_nCurrentBGMID == id ){

				// フェードアウト開始していたら、再生を継続する
				this.bFadeOut = false;		
				this.bWaitReserved = false;
				this.audioSource.volume	= this.fVolumeBase;
				
				// ポーズ状態だったら解除
				if( this.isPause == true ){
					RestartBgm();	
				}
				
				return;
			}
			
			// フェードアウトを伴う切り替え
			FadeOutBgm( 0.5f );
		}
		
		// 予約・遅延再生
		this.bWaitReserved	= true;
		this.m_nReservedBGMID 	= id;
		// The delay starts counting only after any fade begun above ends. For example, a 0.5s fade
		// and a 1.0s delay start the new track about 1.5s after this call.
		this.m_fPlayDelay		= delay;
		
	}	

	public void StopBgm(){
		this.audioSource.Stop();

		this.bWaitReserved 	= false;
		this.bFadeOut		= false;
		this.isPause		= false;
	}
	
	public void PauseBgm(){
		
		if( this.audioSource.isPlaying == true ){
			this.audioSource.Pause();
			this.isPause = true;
		}
	}

	public void RestartBgm(){
		
		if( this.isPause == true ){
			this.audioSource.Play();
		}
		
		this.isPause = false;
	}
	
	
	public void FadeOutBgm( float fTime ){
		
		// Only a playing source fades; on a paused or stopped source the fade flags are left
		// unchanged.
		if(this.audioSource.isPlaying == true ){	
			this.bFadeOut = true;
			this.fFadeOutCounter = 0;
			this.fFadeOutTime = fTime;
		}
	}
	
	//---------------------------------------------------------------
	public void StartReservedBGM(){
		
		this.audioSource.clip	= this.bgmTable[(int)m_nReservedBGMID];
		this.m_nCurrentBGMID	= this.m_nReservedBGMID;
		
		this.audioSource.volume	= this.fVolumeBase;
		this.audioSource.loop	= true;
		this.audioSource.Play();
	
		this.bFadeOut			= false;	
		this.isPause			= false;
		this.bWaitReserved 		= false;
		
	}
	//---------------------------------------------------------------
	void Update(){
		
		if( this.bFadeOut == true ){
			this.fFadeOutCounter += Time.deltaTime;
		
			// Once elapsed time passes the fade length the source is stopped. Its volume keeps the
			// last faded value until StartReservedBGM or a same-id StartBgm sets it back to
			// fVolumeBase.
			if( this.fFadeOutCounter > this.fFadeOutTime ){
				this.bFadeOut = false;
				this.audioSource.Stop();	
				this.isPause = false;
			}
			else{
				// Linear ramp from fVolumeBase down to zero. With base 0.5, a 0.5s fade and 0.2s
				// elapsed, the volume is 0.5*0.3/0.5 = 0.3.
				this.audioSource.volume = this.fVolumeBase * ( this.fFadeOutTime - this.fFadeOutCounter )	/ this.fFadeOutTime;
			}
		}
		else if(  this.bWaitReserved == true ){
			
			this.m_fPlayDelay -= Time.deltaTime;
			
			if( this.m_fPlayDelay <= 0 ){
				StartReservedBGM();	
			}
		}
	}
	
}
