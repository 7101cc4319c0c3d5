/*
 * Keeps one looping background-music AudioSource and one AudioSource per named effect clip on a
 * persistent GameObject, with all clips loaded from Resources. OnEnable must run Initialize,
 * CreateFxSound and CreateBGMSound in that order, because each step reads what the step before it
 * filled. Callers drive it through OnEventSound, which maps ESTATE values to music switches or
 * effect playback, and through the "NortyBGM" notification. The "BGM" player preference decides
 * whether music plays, and the same pause flag that stops the music also silences every effect.
 */
using UnityEngine;
using System.Collections.Generic;

#pragma warning disable 219, 114

public class SoundManager : MonoBehaviour
{
	/// <summary>
	/// Effect names, each loaded from Resources under Sound/Fx/ and used as the dictionary key; set
	/// in Initialize and nulled in OnDestroy.
	/// </summary>
	protected string[] SOUND_FX;

	/// <summary>
	/// Built by CreateFxSound and holds only the names whose clip loaded.
	/// </summary>
	protected Dictionary< string, SoundFx> m_DicSoundFx;
	
	protected string PreInTYpe;
	
	protected AudioClip m_BGM_Clip;
	protected AudioSource m_BGM;
	
	/// <summary>
	/// BGMSoundStop sets it and BGMSoundPlay clears it; while it is true, PlaySoundFxCheck and
	/// PlayStopSound return at once, so turning music off mutes effects too.
	/// </summary>
	bool m_pauseAllSoune = false;
	
	public string m_BGMPathStart = "Sound/Bgm/backmusic_0";
	public string m_BGM_MENU = "Sound/Bgm/stage_lobby";
	
	/// <summary>
	/// True while in-game music is active; CHANGE_BGM in OnEventSound uses it to skip reloading
	/// when the scene kind has not changed.
	/// </summary>
	public bool m_bCurrentInGameSnd = false;
	
	/// <summary>
	/// Random.Range(0, 4) on ints never returns 4, so random picks use only the first four paths;
	/// the fifth is chosen only by the SINARIO event.
	/// </summary>
	string[] stringSnd = {"Sound/Bgm/backmusic_01", "Sound/Bgm/backmusic_02", "Sound/Bgm/backmusic_03", "Sound/Bgm/Loop16-145bpm-loop","Sound/Bgm/MUSICEFFECTOrchestralBattle"};
	
	
	public float Volum = 1.0f;
	

	void OnEnable()	
	{
		DontDestroyOnLoad(transform.gameObject);
		
		Initialize();
		
		CreateFxSound();
		
		CreateBGMSound();
		
		
		// A failed Resources.Load leaves m_BGM null, and play and stop then only update the pause
		// flag.
		if(m_BGM_Clip != null)
    		PlayerBgmSound(m_BGM_Clip);
   		
   		// The preference defaults to false, so with no saved value the music stays stopped and
   		// effects are muted.
   		if(!TPlayerPrefs.GetBool( "BGM", false))
						    		BGMSoundStop();
						    	else
						    		BGMSoundPlay();
	}
	
	void Start()
	{
		DHNotificationCenter.instance.AddObserver(this, NortyBGM, "NortyBGM");
	}
	
	protected void PlayerBgmSound(AudioClip bgmSound)
    {
        BGMSound(bgmSound);
    }
    
    /// <summary>
    /// Replaces the music source instead of reusing it: the old one is stopped and destroyed, and a
    /// new one gets the clip but is not played, so callers follow up with BGMSoundPlay or
    /// BGMSoundStop.
    /// </summary>
    void BGMSound(AudioClip bgmSound)
    {
    	if(m_BGM != null)
    	{
    		m_BGM.Stop();
    		Destroy(m_BGM);
    		m_BGM = null;
    	}
    	
    	m_BGM = this.gameObject.AddComponent<AudioSource>();
    	m_BGM.loop = true;
    	m_BGM.playOnAwake = false;
		m_BGM.clip = bgmSound;
		m_BGM.volume = Volum;
		// A blend of 0.8 makes the music mostly 3D, so its loudness depends on the listener's
		// distance from this object.
		m_BGM.spatialBlend = 0.8f;
		
    }
    
    public void BGMSoundPlay()
    {
    	m_pauseAllSoune = false;
    	
    	if(null == m_BGM)
    		return;
		m_BGM.Play();
    }
    
    public void BGMSoundStop()
    {
    	m_pauseAllSoune = true;
    	
    	if(null == m_BGM)
    		return;
    	
    	m_BGM.Stop();
    }
    
    public void CreateBGMSound()
    {
    	// In-game scenes use the path picked at random in Initialize; any other scene loads the
    	// menu track.
    	if(SingltonBase<DHGlobal>.Instance.m_bInGameScene)
    	{
    		
    		if(m_BGMPathStart != null)
    		{
    			m_bCurrentInGameSnd = true;
				m_BGM_Clip = Resources.Load (m_BGMPathStart, typeof(AudioClip)) as AudioClip;
    		}
    		
    	}
    	else
    	{
    		m_bCurrentInGameSnd = false;
    		m_BGM_Clip = Resources.Load (m_BGM_MENU, typeof(AudioClip)) as AudioClip;
    	}
    }
    
    
    public void AllEffectStop()
	{
		// Needs SOUND_FX to be set; OnDestroy nulls it.
		for( int i = 0 ; i < SOUND_FX.Length ; i++)
		{
			SoundFx MSFx = GetSoundFx(SOUND_FX[i]);
			if( MSFx != null)
			{
				 if( MSFx.m_Source.isPlaying)
				 {
				 	MSFx.m_Source.Stop();
				 }
			}
		}
	}
    
    public SoundFx GetSoundFx(string InType)
	{
		SoundFx MSFx = null;
		// A null name makes TryGetValue throw; an unknown or unloaded name returns null.
		if(m_DicSoundFx.TryGetValue(InType,out MSFx))
		{
			return MSFx;
		}
		return null;
	}
	
	public void Initialize()
	{
		m_BGMPathStart  = stringSnd[Random.Range(0, 4)];
		SOUND_FX = 
			new string[]{
			"coin",
			"rock_crash02",
			"BREAKBon",
			"camera",
			"loose",
			"LOSE-Ouch",
			"rating",
			"rock_crash",
			"Shortmetalclip-44",
			"WIN-Victory",
			"IMPACTGeneric09",
			"Typing",
			"VOICEMALEGoGoGo",
			"GROAN_Male_Hurt_Long_Pain_mono",			
			};			
	}
	
	void Destroy()
	{
		Debug.LogWarning("Destory");
		if(m_DicSoundFx.Count > 0)
		{
			m_DicSoundFx.Clear();
		}
	}
	
	void OnDestroy()
	{
		
		if( m_DicSoundFx != null)
		{
			m_DicSoundFx.Clear();
		}
		
		
		SOUND_FX = null;
        System.GC.Collect();
        
        // Pairs with the AddObserver call in Start.
        DHNotificationCenter.instance.RemoveObserver(this, "NortyBGM");
	}
	
	protected void CreateFxSound()
	{
		
		// Each call builds a fresh dictionary and adds new AudioSource components to this
		// GameObject, one per loaded clip, so running OnEnable again adds another set.
		m_DicSoundFx = new Dictionary< string, SoundFx>();
		
		foreach(string strSnd  in SOUND_FX)
		{			
			// A name "END" would end the list early; the names from Initialize contain none, so
			// all fourteen are tried.
			if( strSnd == "END")
				break;
				
			SoundFx msFX = new SoundFx();
			msFX.m_Type = strSnd;
			msFX.m_Clip = Resources.Load("Sound/Fx/" + strSnd , typeof(AudioClip)) as AudioClip;
			if( msFX.m_Clip == null)
    		{
    			Debug.LogError(" nothing to soundFX: " +strSnd);
    		}
   			
   			// A missing clip leaves only this name out of m_DicSoundFx; playing it does nothing.
   			if( msFX.m_Clip == null)
   				continue;
   				
			msFX.m_Loop = false;		
			msFX.m_PlayOnAwake = false;
			msFX.m_3DSound = false;
			// This 0.5 is only the starting volume; PlaySoundFxCheck overwrites the source volume
			// on every play.
			msFX.m_Volume = 0.5f;
			msFX.m_DistanceMax = 500.0f;
			msFX.m_DistanceMin = 100.0f;
			msFX.m_DopperLevel = 0.0f;
			
			msFX.m_Source = this.gameObject.AddComponent<AudioSource>();
			msFX.m_Source.clip = msFX.m_Clip;
			msFX.m_Source.loop = msFX.m_Loop;
			msFX.m_Source.playOnAwake = msFX.m_PlayOnAwake;
			msFX.m_Source.volume = msFX.m_Volume;
			msFX.m_Source.maxDistance = msFX.m_DistanceMax;
			msFX.m_Source.minDistance = msFX.m_DistanceMin;
			msFX.m_Source.dopplerLevel = msFX.m_DopperLevel;
			
			// The names are distinct here; a repeated name would make Add throw.
			m_DicSoundFx.Add(strSnd, msFX);
		}		
	}
	
	protected void NortyBGM(object InObj)
    {
    	// The payload must be a boxed bool or the cast throws; true re-applies the saved
    	// preference, and false always stops the music.
    	bool bValue = (bool)InObj;
    	
    	if(bValue)
    	{
    		
    		if(!TPlayerPrefs.GetBool( "BGM", false))
			    		BGMSoundStop();
		    	else
		    		BGMSoundPlay();
    	}
    	else
    	{
    		BGMSoundStop();	
    	}
    }
   	
   	
   	public void  OnEventSound(GameObject go, ESTATE IneID)
   	{
   		switch(IneID)
   		{
   		// Switches between in-game and menu music only when the scene kind differs from
   		// m_bCurrentInGameSnd; when they match, it returns before the preference check below and
   		// leaves playback as it was.
   		case ESTATE.CHANGE_BGM:
			if(SingltonBase<DHGlobal>.Instance.m_bInGameScene)
	    	{
	    			// A new random path is drawn even when the early return below then discards
	    			// it.
	    			m_BGMPathStart = stringSnd[Random.Range(0, 4)];
		    		if(m_BGMPathStart != null)
		    		{
						if(m_bCurrentInGameSnd)
							return;
						
						m_bCurrentInGameSnd = true;
						m_BGM_Clip = Resources.Load (m_BGMPathStart, typeof(AudioClip)) as AudioClip;
		    			BGMSound(m_BGM_Clip);
		    		}
	    	}
	    	else
	    	{
	    			if(m_bCurrentInGameSnd == false)
						return;
						
					m_bCurrentInGameSnd = false;
					m_BGM_Clip = Resources.Load (m_BGM_MENU, typeof(AudioClip)) as AudioClip;
	    			BGMSound(m_BGM_Clip);
	    	}
	    	
	    	 if(!TPlayerPrefs.GetBool( "BGM", false))
			    		BGMSoundStop();
		    	else
		    		BGMSoundPlay();
		    		
			break;
		// Marks the current music as in-game, so a later CHANGE_BGM in an in-game scene keeps the
		// present track.
		case ESTATE.MENU_SOUND:
			m_bCurrentInGameSnd = true;
			break;
		// Loads the fifth path and plays it regardless of the BGM preference; BGMSoundPlay also
		// clears the pause flag, which re-enables effects.
		case ESTATE.SINARIO:
	    	m_bCurrentInGameSnd = false;
			m_BGMPathStart = stringSnd[4];
			m_BGM_Clip = Resources.Load (m_BGMPathStart, typeof(AudioClip)) as AudioClip;
			BGMSound(m_BGM_Clip);
			BGMSoundPlay();
			break;
		case ESTATE.COIN:
			// Effects guarded by isPlayingSound are not restarted while still sounding; unguarded
			// ones such as BOMB_EXPLODE or TYPING restart from the beginning on every event.
			if(!isPlayingSound("coin"))
				PlaySoundFxCheck("coin", 0.85f);
			break;
		case ESTATE.BOMB_EXPLODE:
			PlaySoundFxCheck("rock_crash02", 1f);
			
			break;
		case ESTATE.BUTTON:
			if(!isPlayingSound("BREAKBon"))
				PlaySoundFxCheck("BREAKBon", 1f);
			break;
		case ESTATE.TYPING:
			PlaySoundFxCheck("Typing", 1f);
			break;
		case ESTATE.CAMERA:
			
			PlaySoundFxCheck("camera", 0.85f);
			break;
		case ESTATE.LOOSE:
			if(!isPlayingSound("loose"))
				PlaySoundFxCheck("loose", 0.85f);
			break;
		case ESTATE.LOOSE_SHOUT:
			if(!isPlayingSound("LOSE-Ouch"))
				PlaySoundFxCheck("LOSE-Ouch", 0.85f);
			break;
		case ESTATE.RATING:
			PlaySoundFxCheck("rating", 0.85f);
			break;
		case ESTATE.ROCK_CRASH_BOMB:
			if(!isPlayingSound("rock_crash"))
				PlaySoundFxCheck("rock_crash", 0.85f);
			break;
		case ESTATE.ROCK_CRASH:
			if(!isPlayingSound("rock_crash02"))
				PlaySoundFxCheck("rock_crash02", 0.85f);
			break;
		case ESTATE.WIN_SOUND:
			if(!isPlayingSound("Shortmetalclip-44"))
				PlaySoundFxCheck("Shortmetalclip-44", 0.85f);
			break;
		case ESTATE.WIN_VOICE:
			if(!isPlayingSound("WIN-Victory"))
				PlaySoundFxCheck("WIN-Victory", 0.85f);
			break;
		case ESTATE.IMPACT:
			PlaySoundFxCheck("IMPACTGeneric09", 0.85f);
			break;
		case ESTATE.SND_GOGOGO:
			PlaySoundFxCheck("VOICEMALEGoGoGo", 0.85f);
			break;
		case ESTATE.EXPLODE_SKULL:
			PlaySoundFxCheck("GROAN_Male_Hurt_Long_Pain_mono", 1f);
			break;
   		}
   	}
   	
   	/// <summary>
   	/// Returns false for names that are not in the dictionary.
   	/// </summary>
   	public bool isPlayingSound(string strSnd)
   	{
   		SoundFx mSoundFx = GetSoundFx(strSnd);
   		if(mSoundFx != null)
   		{
   			if(mSoundFx.m_Source.isPlaying)
   				return true;
   		}
   		return false;
   	}
   	
   	
   	public void PlayStopSound(string InType)
	{
		if( m_pauseAllSoune )
						return;
		
		SoundFx MSFx = null;
		MSFx = GetSoundFx(InType);
		if( MSFx == null)
			return;
		
		if( MSFx.m_Source.isPlaying)
		{
			MSFx.m_Source.Stop();
		}
	}
   	
    /// <summary>
    /// The volume is written to the source on each play and stays for later plays of the same
    /// effect; unknown names are ignored.
    /// </summary>
    public void PlaySoundFxCheck( string InType = "NONE", float vol = 0.5f)
	{
		if( m_pauseAllSoune )
						return;
		
		SoundFx MSFx = null;
		MSFx = GetSoundFx(InType);
		if( MSFx == null)
			return;
		
		
		PreInTYpe = InType;
		MSFx.m_Source.volume = vol;
		MSFx.m_Source.Play();
	}
	
	
	/// <summary>
	/// CreateFxSound copies these settings onto m_Source, and after that only m_Source is used for
	/// playback.
	/// </summary>
	public class SoundFx
	{
		public string m_Type;
		public AudioClip m_Clip;
		
		public float m_Volume = 0.75f;
		public float m_DistanceMax = 500.0f;
		public float m_DistanceMin = 100.0f;
		
		public bool m_Loop;
		public bool m_PlayOnAwake;
		public bool m_3DSound;
		public float m_DopperLevel;

		public AudioSource m_Source;
	}
   	
}
