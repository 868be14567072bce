/*
 * Plays background music and sound effects through an AudioMixer that is loaded via
 * GS_AddressablesMng, and keeps a keyed table of loaded AudioClips. init must run before any other
 * call: it adds one BGM AudioSource and five SE AudioSources to the "Boot/Sound" object and routes
 * each one to a mixer group. update must then be called every frame: it advances the BGM state
 * machine and collects finished asynchronous clip loads. Every fade writes the "BGMVolume" mixer
 * parameter in decibels, mapping a 0–1 factor linearly onto -80..0. Play, fetch and loop calls
 * return quietly when a key has no loaded clip.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class GS_AudioMng : Singleton<GS_AudioMng>
{
	/// <summary>
	/// Found at HIERARCHY_PATH in init; every AudioSource this class uses is added to it as a
	/// component.
	/// </summary>
	private GameObject goSound;
	public AudioSource audioBGM;
	/// <summary>
	/// One AudioSource per SE channel, created in init; the LOOP channel loops and shares the
	/// SE/Medium mixer group.
	/// </summary>
	public Dictionary<E_SE_PLAY_TYPE, AudioSource> dicAudioSource;

	// 再生状態
	private E_STATE eBgmState;
	// トランジション用
	private float fFadeTime;
	/// <summary>
	/// Time.time when the current fade began; in the DELEY state it holds the future time at which
	/// playback should start.
	/// </summary>
	private float fFadeStartTime;
	// ボリューム
	private float fVolumeMaster;
	/// <summary>
	/// Linear 0–1 factor mapped onto -80..0 dB, so 0.5 gives -40 dB and 1 gives 0 dB.
	/// </summary>
	private float fVolumeBGM;
	private float fVolumeSE;
	/// <summary>
	/// Target of fadeVolumeBgm; FADE_IN and FADE_OUT interpolate between fVolumeBGM and this value,
	/// then copy it into fVolumeBGM when they finish.
	/// </summary>
	private float fSetVolume;

	/// <summary>
	/// Keyed by clip name; an entry can exist with a null clip while its asynchronous load is still
	/// pending.
	/// </summary>
	private Dictionary<string, AudioClipInfo> audioClips;

	/// <summary>
	/// Reset to 0 whenever the BGM stops, whether immediately or at the end of a fade-out.
	/// </summary>
	public int nBeat;
	/// <summary>
	/// Set to the clip's frequency (samples per second) whenever a BGM clip is assigned.
	/// </summary>
	public int nBgmSaples;
	public E_BGM_LOOP_MODE eLoopMode;
	/// <summary>
	/// Length in seconds of a loop fade, derived as LOOP_FADE_TIME times the clip length.
	/// </summary>
	private float fLoopFadeTime;
	/// <summary>
	/// Names of asynchronous loads that update polls until they report done.
	/// </summary>
	private List<RequestInfo> listRequest;
	private AudioMixer mixer;
	/// <summary>
	/// Has two slots, but init fills only index 0.
	/// </summary>
	private AudioMixerSnapshot[] snapshots;

	private string HIERARCHY_PATH = "Boot/Sound";
	/// <summary>
	/// A fraction of the clip length rather than seconds: for a 100 s clip the loop fade-out begins
	/// at 97 s and lasts 3 s.
	/// </summary>
	private float LOOP_FADE_TIME = 0.03f;

	//========================


	private void _updateBgm()
	{
		// Runs one step of the BGM state machine; called from update and from fadeVolumeBgm. MAX
		// has no case and is ignored.
		switch(eBgmState)
		{
		case E_STATE.WAIT: _updateWait(); break;
		case E_STATE.DELEY: _updateDelay(); break;
		case E_STATE.ACT_IN: _updateActIn(); break;
		case E_STATE.ACT_OUT: _updateActOut(); break;
		case E_STATE.FADE_IN: _updateFadeIn(); break;
		case E_STATE.FADE_OUT: _updateFadeOut(); break;
		case E_STATE.LOOP_IN: _updateLoopIn(); break;
		case E_STATE.LOOP_OUT: _updateLoopOut(); break;
		}
	}

	private void _updateWait()
	{
		// Only the FADE_OUT and FADE_INOUT loop modes react here; NONE and FADE_IN leave the BGM
		// untouched while it plays.
		switch (eLoopMode)
		{
			case E_BGM_LOOP_MODE.FADE_OUT:
			case E_BGM_LOOP_MODE.FADE_INOUT:
				// Triggers once playback passes the last LOOP_FADE_TIME share of the clip, e.g.
				// time ≥ 58.2 for a 60 s clip.
				if ((audioBGM.clip.length * (1 - LOOP_FADE_TIME)) <= audioBGM.time)
				{
					eBgmState = E_STATE.LOOP_OUT;
					fFadeStartTime = Time.time;
					fLoopFadeTime = audioBGM.clip.length * LOOP_FADE_TIME;
				}
				break;
		}
	}

	private void _updateDelay()
	{
		// fFadeStartTime was set by playBGM_deley to the call time plus the delay, so this becomes
		// positive once the delay has passed.
		float fElapsed = Time.time - fFadeStartTime;
		if (0.0f < fElapsed)
		{
			audioBGM.Play();
			// Fades in only when a fade time was given; without one, playback starts at whatever
			// BGMVolume already holds.
			if (0.0f < fFadeTime)
			{
				fFadeStartTime = Time.time;
				eBgmState = E_STATE.ACT_IN;
				return;
			}
			eBgmState = E_STATE.WAIT;
		}
	}

	private void _updateActIn()
	{
		float fRate;

		// Rate rises from 0 to 1 over fFadeTime: with fFadeTime 2 and 1 s elapsed the rate is 0.5,
		// which gives -40 dB when fVolumeBGM is 1.
		fRate = (Time.time - fFadeStartTime) / fFadeTime;
		if (1.0f <= fRate)
		{
			eBgmState = E_STATE.WAIT;
			fRate = 1.0f;
		}

		// フェードイン中
		mixer.SetFloat("BGMVolume", Mathf.Lerp(-80f, 0f, fRate * fVolumeBGM));
	}

	private void _updateActOut()
	{
		float fRate;

		// Rate falls from 1 to 0 over fFadeTime; at 0 the source is stopped and the state returns
		// to WAIT.
		fRate = (fFadeTime - (Time.time - fFadeStartTime)) / fFadeTime;
		if (fRate <= 0.0f)
		{
			eBgmState = E_STATE.WAIT;
			// フェードアウトが終了したら演奏終了
			audioBGM.Stop();
			nBeat = 0;
			fRate = 0.0f;
		}

		// フェード中
		mixer.SetFloat("BGMVolume", Mathf.Lerp(-80f, 0f, fRate * fVolumeBGM));
	}

	private void _updateFadeIn()
	{
		float fRate;

		// fVolumeBGM keeps its old value during the fade so that it can serve as the starting
		// point of the interpolation.
		fRate = (Time.time - fFadeStartTime) / fFadeTime;
		// A fade time of zero or less ends the fade at once, overriding whatever the division
		// produced.
		if (1.0f < fRate || fFadeTime <= 0.0f)
		{
			eBgmState = E_STATE.WAIT;
			fVolumeBGM = fSetVolume;
			fRate = 1.0f;
		}

		// フェードイン中
		mixer.SetFloat("BGMVolume", Mathf.Lerp(-80f, 0f, Mathf.Lerp(fVolumeBGM, fSetVolume, fRate)));
	}

	private void _updateFadeOut()
	{
		float fRate;

		// Rate runs from 1 down to 0, so the interpolation below starts at the old fVolumeBGM and
		// ends at fSetVolume.
		fRate = (fFadeTime - (Time.time - fFadeStartTime)) / fFadeTime;
		if (fRate <= 0.0f || fFadeTime <= 0.0f)
		{
			eBgmState = E_STATE.WAIT;
			fVolumeBGM = fSetVolume;
			fRate = 0.0f;
		}

		// フェード中
		mixer.SetFloat("BGMVolume", Mathf.Lerp(-80f, 0f, Mathf.Lerp(fSetVolume, fVolumeBGM, fRate)));
	}

	private void _updateLoopIn()
	{
		float fRate;

		// Measured against fLoopFadeTime, which _updateWait derived from the clip length.
		fRate = (Time.time - fFadeStartTime) / fLoopFadeTime;
		if (1.0f <= fRate)
		{
			eBgmState = E_STATE.WAIT;
			fRate = 1.0f;
		}

		// フェードイン中
		mixer.SetFloat("BGMVolume", Mathf.Lerp(-80f, 0f, fRate * fVolumeBGM));
	}

	private void _updateLoopOut()
	{
		float fRate;

		fRate = (fLoopFadeTime - (Time.time - fFadeStartTime)) / fLoopFadeTime;
		if (fRate <= 0.0f)
		{
			// FADE_IN and FADE_INOUT go on to fade back in; other modes return to WAIT.
			if (eLoopMode == E_BGM_LOOP_MODE.FADE_IN || eLoopMode == E_BGM_LOOP_MODE.FADE_INOUT)
			{
				eBgmState = E_STATE.LOOP_IN;
				fFadeStartTime = Time.time;
			}
			else
			{
				eBgmState = E_STATE.WAIT;
			}
			// Writes full level at the end of the fade; when LOOP_IN follows, it restarts from a
			// rate near 0 on the next update.
			fRate = 1.0f;
		}

		// フェード中
		mixer.SetFloat("BGMVolume", Mathf.Lerp(-80f, 0f, fRate * fVolumeBGM));
	}

	//-----------------------

	private void _updateVolume()
	{
		// Writes all three channel levels at once; any fade in progress overwrites BGMVolume again
		// on its next update.
		mixer.SetFloat("MasterVolume", Mathf.Lerp(-80f, 0f, fVolumeMaster));
		mixer.SetFloat("BGMVolume", Mathf.Lerp(-80f, 0f, fVolumeBGM));
		mixer.SetFloat("SEVolume", Mathf.Lerp(-80f, 0f, fVolumeSE));
	}

	//========================

	public void init()
	{
		// The object must exist in the hierarchy, because the AddComponent calls below use it
		// directly.
		goSound = GameObject.Find(HIERARCHY_PATH);

		//--------------
		// Mixer
		SingletonMono<GS_AddressablesMng>.Instance.load("MC_AudioMixer");
		// Loaded synchronously, so the mixer is available immediately; the [0] lookups require
		// that groups with these names exist.
		mixer = SingletonMono<GS_AddressablesMng>.Instance.getData("MC_AudioMixer") as AudioMixer;
		AudioMixerGroup mixerGroup_BGM = mixer.FindMatchingGroups("BGM")[0];
		AudioMixerGroup mixerGroup_SE = mixer.FindMatchingGroups("SE")[0];

		//--------------
		audioBGM = goSound.AddComponent<AudioSource>();
		// Each SE category has its own source, so a sound on one channel never cuts off a sound on
		// another.
		dicAudioSource = new Dictionary<E_SE_PLAY_TYPE, AudioSource>()
			{
				{ E_SE_PLAY_TYPE.LARGE, goSound.AddComponent<AudioSource>() },
				{ E_SE_PLAY_TYPE.MEDIUM, goSound.AddComponent<AudioSource>() },
				{ E_SE_PLAY_TYPE.SMALL, goSound.AddComponent<AudioSource>() },
				{ E_SE_PLAY_TYPE.LOOP, goSound.AddComponent<AudioSource>() },
				{ E_SE_PLAY_TYPE.DUCKING, goSound.AddComponent<AudioSource>() },
			};

		audioBGM.loop = false;
		audioBGM.outputAudioMixerGroup = mixerGroup_BGM;
		dicAudioSource[E_SE_PLAY_TYPE.LARGE].outputAudioMixerGroup = mixer.FindMatchingGroups("SE/Large")[0];
		dicAudioSource[E_SE_PLAY_TYPE.MEDIUM].outputAudioMixerGroup = mixer.FindMatchingGroups("SE/Medium")[0];
		dicAudioSource[E_SE_PLAY_TYPE.SMALL].outputAudioMixerGroup = mixer.FindMatchingGroups("SE/Small")[0];
		// The LOOP channel has no group of its own and shares SE/Medium.
		dicAudioSource[E_SE_PLAY_TYPE.LOOP].outputAudioMixerGroup = mixer.FindMatchingGroups("SE/Medium")[0];
		dicAudioSource[E_SE_PLAY_TYPE.DUCKING].outputAudioMixerGroup = mixer.FindMatchingGroups("SE/Ducking")[0];
		dicAudioSource[E_SE_PLAY_TYPE.LOOP].loop = true;

		// AudioMixerSnapshotを格納するArrayを作る。
		snapshots = new AudioMixerSnapshot[2];
		snapshots[0] = mixer.FindSnapshot("Snapshot");

		// Mixerの音量
		fVolumeMaster = 1.0f;
		fVolumeBGM = 1.0f;
		fVolumeSE = 1.0f;
		// All three factors start at 1, so every group starts at 0 dB.
		_updateVolume();

		// 次回読み込み用のAudioClip名のリスト
		listRequest = new List<RequestInfo>();

		eBgmState = E_STATE.WAIT;

		// AudioClip情報のリスト
		audioClips = new Dictionary<string, AudioClipInfo>();
	}

	public void update()
	{
		_updateBgm();
		// With nothing pending, only the BGM state machine runs.
		if(0 == listRequest.Count)
		{
			return;
		}
		// Finishes at most one request per call: RemoveAt shifts the later indices, so the loop
		// breaks right after a removal.
		for(int i = 0; i < listRequest.Count; ++i)
		{
			string sTemp = listRequest[i].sName;

			if(SingletonMono<GS_AddressablesMng>.Instance.isDone(sTemp))
			{
				// If the key was unloaded while the load was pending, the data is not stored, but
				// it is still released below.
				if (audioClips.ContainsKey(sTemp))
				{
					audioClips[listRequest[i].sName].clip = (AudioClip)(SingletonMono<GS_AddressablesMng>.Instance.getData(sTemp));
				}
				listRequest.RemoveAt(i);
                SingletonMono<GS_AddressablesMng>.Instance.release(sTemp);
				break;
			}
		}
	}

	//--------------------

	/// <summary>
	/// load AudioClip
	/// </summary>
	/// <param name="sName"></param>
	/// <param name="eType"></param>
	public void loadAudioClip(string sName, E_LOAD_TYPE eType = E_LOAD_TYPE.GAME)
	{
		// A repeated key returns at once, so the load type given in the first call is the one that
		// stays.
		if(audioClips.ContainsKey(sName))
		{
			return;
		}
		var info = new AudioClipInfo(sName, eType);
		audioClips.Add(sName, info);

        // Synchronous, so the clip can be played as soon as this method returns.
        SingletonMono<GS_AddressablesMng>.Instance.load(sName);
        audioClips[sName].clip = (AudioClip)(SingletonMono<GS_AddressablesMng>.Instance.getData(sName));
    }
	/// <summary>
	/// 非同期でAudioClipの読み込みをする
	/// </summary>
	/// <param name="sName"></param>
	/// <param name="eType"></param>
	public void loadasyncAudioClip(string sName, E_LOAD_TYPE eType = E_LOAD_TYPE.GAME)
	{
		if(audioClips.ContainsKey(sName))
		{
			return;
		}
		var info = new AudioClipInfo(sName, eType);
		audioClips.Add(sName, info);

        // The entry's clip stays null until update sees the load finish, so isLoadAudioClip
        // reports false until then.
        SingletonMono<GS_AddressablesMng>.Instance.loadAsync(sName);
        listRequest.Add(new RequestInfo() { sName = sName });
    }
	/// <summary>
	/// Registers a clip that was obtained elsewhere; on an existing key it replaces only the clip,
	/// and the entry keeps its original load type.
	/// </summary>
	public void setAudioClip(string sKey, AudioClip audioClip, E_LOAD_TYPE eType = E_LOAD_TYPE.GAME)
	{
		var info = new AudioClipInfo(sKey, eType);
		if(!audioClips.ContainsKey(sKey))
		{
			audioClips.Add(sKey, info);
		}
		audioClips[sKey].clip = audioClip;
	}
	/// <summary>
	/// すべてのAudioClipを開放する
	/// bForcing trueを指定すると強制的に破棄する
	/// </summary>
	/// <param name="bForcing"></param>
	public void unloadAudioClip(bool bForcing = false)
	{
		if(audioClips.Count <= 0)
		{
			return;
		}
		// Removing an entry during foreach breaks the enumerator, so each removal ends the scan
		// and the scan restarts until a full pass removes nothing; SYS entries stay unless
		// bForcing is set.
		bool bFind = true;
		while(bFind)
		{
			bFind = false;
			foreach (var info in audioClips)
			{
				if( bForcing || E_LOAD_TYPE.SYS != info.Value.eLoadType )
				{
                    if (null != info.Value.clip)
                    {
                        // Released under the clip's asset name, not under the dictionary key.
                        SingletonMono<GS_AddressablesMng>.Instance.release(info.Value.clip.name);
                    }
                    info.Value.clip = null;
					audioClips.Remove( info.Key );
					bFind = true;
					break;
				}
			}
		}

	}
	/// <summary>
	/// keyを指定したAudioClipの開放
	/// immediate trueを指定すると強制的に破棄する
	/// </summary>
	/// <param name="sKey"></param>
	/// <param name="immediate"></param>
	public void unloadAudioClip(string sKey, bool immediate = false)
	{
		if(audioClips.Count <= 0)
		{
			return;
		}
		AudioClipInfo info = null;
		audioClips.TryGetValue(sKey, out info);
		if(null != info)
		{
			// システム関連は破棄しない
			if( !immediate && E_LOAD_TYPE.SYS == info.eLoadType )
			{
				return;
			}
			if( null != info.clip)
			{
                // This single-key version releases under the key, unlike the bulk version.
                SingletonMono<GS_AddressablesMng>.Instance.release(sKey);
            }
			audioClips[sKey] = null;
			audioClips.Remove( sKey );
		}
	}
	/// <summary>
	/// AudioClipの確認
	/// </summary>
	/// <param name="sKey"></param>
	/// <returns></returns>
	public bool isLoadAudioClip(string sKey)
	{
		// False both for unknown keys and for entries whose asynchronous load has not finished.
		return audioClips.ContainsKey(sKey) && (null != audioClips[sKey].clip);
	}

	public void stop()
	{
		// Stops the BGM immediately and stops four SE channels; the DUCKING channel is not stopped
		// here.
		stopBGM();
		stopSE(E_SE_PLAY_TYPE.LARGE);
		stopSE(E_SE_PLAY_TYPE.MEDIUM);
		stopSE(E_SE_PLAY_TYPE.SMALL);
		stopSE(E_SE_PLAY_TYPE.LOOP);
	}

	//-----
	/// <summary>
	/// Mixerのマスター音量
	/// </summary>
	/// <param name="fVolume"></param>
	public void setVolumeMaster(float fVolume)
	{
		fVolumeMaster = fVolume;
		_updateVolume();
	}

	//-----
	/// <summary>
	/// BGMの再生
	/// </summary>
	/// <param name="sKey"></param>
	/// <param name="bLoop"></param>
	/// <param name="eLoopMode"></param>
	public void playBGM(string sKey, bool bLoop, E_BGM_LOOP_MODE eLoopMode = E_BGM_LOOP_MODE.NONE, float fFadeTime = 0.0f, bool setVolume = true)
	{
		// Sets the source's loop flag, then delegates to the overload below.
		if (!audioClips.ContainsKey(sKey) || !audioClips[sKey].clip)
		{
			return;
		}
		audioBGM.loop = bLoop;
		playBGM(sKey, eLoopMode, fFadeTime, setVolume);
	}
	/// <summary>
	/// BGMの再生
	/// </summary>
	/// <param name="sKey"></param>
	/// <param name="eLoopMode"></param>
	/// <param name="fFadeTime"></param>
	public void playBGM(string sKey, E_BGM_LOOP_MODE eLoopMode = E_BGM_LOOP_MODE.NONE, float fFadeTime = 0.0f, bool setVolume = true)
	{
		if (!audioClips.ContainsKey(sKey) || !audioClips[sKey].clip)
		{
			return;
		}

		// The loop mode takes effect in _updateWait, which watches the playback position.
		this.eLoopMode = eLoopMode;
		nBgmSaples = audioClips[sKey].clip.frequency;
		audioBGM.clip = audioClips[sKey].clip;
		audioBGM.Play( );

		// With a fade, BGMVolume is first forced to -80 dB and ACT_IN then raises it to the
		// fVolumeBGM level over fFadeTime seconds.
		if (0.0f < fFadeTime)
		{
			if(null != mixer)
			{
				mixer.SetFloat("BGMVolume", -80f);
			}
			// 指定時間でボリュームを最大まで上げていく
			this.fFadeTime = fFadeTime;
			this.fFadeStartTime = Time.time;
			eBgmState = E_STATE.ACT_IN;
		}
		else
		{
			// Without a fade, a running fade (such as stopBGM's fade-out) ends here, so it does not
			// go on to stop or quiet the new track.
			eBgmState = E_STATE.WAIT;
			// When setVolume is false, BGMVolume keeps whatever value it had, for example -80 dB
			// left by an earlier fade-out.
			if (setVolume) mixer.SetFloat("BGMVolume", Mathf.Lerp(-80f, 0f, fVolumeBGM));
		}
	}

	/// <summary>
	/// Assigns the clip but defers Play; the DELEY state starts playback once fTime seconds have
	/// passed. The loop mode and the loop flag are left as they were.
	/// </summary>
	public void playBGM_deley(string sKey, float fFadeTime = 0.0f, float fTime = 0.0f)
	{
		if (!audioClips.ContainsKey(sKey) || !audioClips[sKey].clip)
		{
			return;
		}
		nBgmSaples = audioClips[sKey].clip.frequency;
		audioBGM.clip = audioClips[sKey].clip;
		fFadeStartTime = Time.time + fTime;
		this.fFadeTime = fFadeTime;

		if (0.0f < fFadeTime)
		{
			audioBGM.volume = 0.0f;
		}
		eBgmState = E_STATE.DELEY;
	}

	/// <summary>
	/// 一時停止
	/// </summary>
	public void pauseBGM()
	{
		audioBGM.Pause();
	}

	/// <summary>
	/// 一時停止から再開
	/// </summary>
	public void unpauseBGM()
	{
		audioBGM.UnPause();
	}

	/// <summary>
	/// 再生中のBGMの停止
	/// </summary>
	/// <param name="fFadeTime"></param>
	public void stopBGM(float fFadeTime = 0.0f)
	{
		// With a fade, ACT_OUT stops the source when the rate reaches zero; without one, the
		// source stops at once.
		if (0.0f < fFadeTime)
		{
			this.fFadeTime = fFadeTime;
			this.fFadeStartTime = Time.time;
			eBgmState = E_STATE.ACT_OUT;
		}
		else
		{
			if (null != audioBGM)
			{
				audioBGM.Stop();
			}
			nBeat = 0;
			eBgmState = E_STATE.WAIT;
		}
	}



	/// <summary>
	/// BGM再生しているか
	/// </summary>
	/// <returns></returns>
	public bool isPlayBgm()
	{
		if (null == audioBGM)
		{
			return false;
		}
		return audioBGM.isPlaying;
	}

	public void setBgmLoop( bool isLoop )
	{
		audioBGM.loop = isLoop;
	}

	public void setVolumeBgm(float fVolume)
	{
		fVolumeBGM = fVolume;
		_updateVolume();
	}

	public void fadeVolumeBgm(float fVolume, float fTime)
	{
		fSetVolume = fVolume;
		// The direction of the fade follows from comparing the current level with the target; when
		// they are equal, the state is left unchanged.
		if(fVolumeBGM > fVolume)
		{
			fFadeTime = fTime;
			fFadeStartTime = Time.time;
			eBgmState = E_STATE.FADE_OUT;
		}
		else if(fVolumeBGM < fVolume)
		{
			fFadeTime = fTime;
			fFadeStartTime = Time.time;
			eBgmState = E_STATE.FADE_IN;
		}

		// A zero time runs one step at once, and the FADE states' zero-time check finishes the
		// change in that same step.
		if(0.0f == fTime)
		{
			_updateBgm();
		}
	}
	
	public float getPlayTime()
	{
		return audioBGM.time;
	}

	public void setPlayTime(float time)
	{
		// Clamped to one second before the end: for a 60 s clip, setPlayTime(100) seeks to 59.
		audioBGM.time = Mathf.Clamp(time, 0.0f, audioBGM.clip.length-1);
	}


	//-----
	/// <summary>
	/// SEの再生
	/// </summary>
	/// <param name="sKey"></param>
	/// <param name="ePlayType"></param>
	/// <param name="isOverlap">false: 重ねずに差し替えて再生</param>
	/// <param name="isJudgePlay">true: 同じSEがそのチャンネルで鳴っている間は再生しない</param>
	/// <param name="startForce">false: チャンネルが鳴っている間は再生しない</param>
	public void playSE(string sKey, E_SE_PLAY_TYPE ePlayType = E_SE_PLAY_TYPE.LARGE, bool isOneShot = true, bool isOverlap = true, bool isJudgePlay = false, bool startForce = true )
	{
		// 読み込まれていないキーを指定
		if (!audioClips.ContainsKey(sKey) || !audioClips[sKey].clip)
		{
			return;
		}
		// 再生判定
		if ((!startForce && isPlaySe(ePlayType)) || (isJudgePlay && isPlaySe(ePlayType) && dicAudioSource[ePlayType].clip == audioClips[sKey].clip))
		{
			return;
		}
		// When isOverlap is false, one-shot is off, so the sound replaces the channel's clip
		// instead of layering over it.
		isOneShot = isOneShot && isOverlap;
		// The LOOP channel always assigns the clip and calls Play, ignoring isOneShot, so the
		// sound repeats until stopSE.
		if (E_SE_PLAY_TYPE.LOOP == ePlayType)
		{
			dicAudioSource[E_SE_PLAY_TYPE.LOOP].clip = audioClips[sKey].clip;
			dicAudioSource[E_SE_PLAY_TYPE.LOOP].Play();
			return;
		}
		else
		{
			if( isOneShot )
			{
				// One-shots layer on the source without changing its clip property.
				dicAudioSource[ePlayType].PlayOneShot(audioClips[sKey].clip);
			}
			else
			{
				dicAudioSource[ePlayType].clip = audioClips[sKey].clip;
				dicAudioSource[ePlayType].Play( );
			}
		}
	}
	// audioType 指定の呼び出し用.
	public void playSE(string sKey, E_SE_PLAY_TYPE audioType)
	{
		// Plays as a one-shot with overlap and force on and without the same-clip check.
		playSE(sKey, audioType, true);
	}
	/// <summary>
	/// SEの停止
	/// </summary>
	/// <param name="ePlayType"></param>
	public void stopSE(E_SE_PLAY_TYPE ePlayType)
	{
		if (!isPlaySe(ePlayType))
		{
			return;
		}
		dicAudioSource[ePlayType].Stop();
	}
	/// <summary>
	/// SE再生しているか
	/// </summary>
	/// <param name="ePlayType"></param>
	/// <returns></returns>
	public bool isPlaySe(E_SE_PLAY_TYPE ePlayType)
	{
		// A destroyed source compares equal to null in Unity, so it counts as not playing.
		if (null == dicAudioSource[ePlayType])
		{
			return false;
		}
		return dicAudioSource[ePlayType].isPlaying;
	}
	/// <summary>
	/// SEの音量
	/// </summary>
	/// <param name="fVolume"></param>
	public void setVolumeSe(float fVolume)
	{
        fVolumeSE = fVolume;
        _updateVolume();
    }

    //====================

    /// <summary>
    /// AudioClipを返す
    /// </summary>
    /// <param name="sKey"></param>
    /// <returns></returns>
    public AudioClip getClip(string sKey)
	{
		if (!audioClips.ContainsKey(sKey) || !audioClips[sKey].clip)
		{
			return null;
		}
		return audioClips[sKey].clip;
	}

	//====================

	private class AudioClipInfo
	{
		public string sAudioName;
		public string sAudioPath;
		public AudioClip clip;
		/// <summary>
		/// SYS entries survive the non-forced unload calls.
		/// </summary>
		public E_LOAD_TYPE eLoadType;

		public AudioClipInfo(string sName, E_LOAD_TYPE eType)
		{
			sAudioName = sName;
			eLoadType = eType;
		}
	}

	private class RequestInfo
	{
		public string sName;
	}

	/// <summary>
	/// _updateWait starts a loop fade-out only for FADE_OUT and FADE_INOUT; _updateLoopOut follows
	/// it with a fade-in for FADE_IN and FADE_INOUT.
	/// </summary>
	public enum E_BGM_LOOP_MODE
	{
		NONE = 0,
		FADE_IN,
		FADE_OUT,
		FADE_INOUT,
	}

	public enum E_LOAD_TYPE
	{
		SYS = 0,
		GAME,
	}

	public enum E_SE_PLAY_TYPE
	{
		LARGE = 0,
		MEDIUM,
		SMALL,
		LOOP,
		DUCKING,
	}

	public enum E_STATE
	{
		WAIT = 0,
		DELEY,
		ACT_IN,
		ACT_OUT,
		FADE_IN,
		FADE_OUT,
		LOOP_IN,
		LOOP_OUT,

		MAX
	}
}
