/*
 * Keeps a play list of songs and plays them one at a time as background music through the
 * GS_AudioMng singleton, moving on by play type when a song ends. orderIdx maps each play position
 * to a playList index, and currentOrderIdx is the current position in it. In order mode the
 * mapping is the identity; in shuffle mode it is the list GS_Math.getNotConflictRandom returns.
 * setup must run first because it creates the lists. update must be called every frame: it notices
 * when the BGM has stopped, waits untilNextSongTime, then repeats or advances, and fires queued
 * timed events against the play time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class MusicPlayerModel : IFormattable
{
    public enum E_PLAY_TYPE
    {
        SEQUENTIAL,
        ONE_REPEAT,
        SHUFFLE,
        MAX
    }

    public enum E_MUSIC_TYPE
    {
        ON_VOCAL,
        OFF_VOCAL,
        LOOP,
        MAX      
    }

    /// <summary>
    /// Holds one song's identity and lock state, and builds one resource key for each music type
    /// from a single base key.
    /// </summary>
    public class MusicData
    {
        public int Id { get; private set; }

        public string Composer { get; private set; }

        public string Title { get; private set; }

        public bool IsLock { get; private set; }

        private Dictionary<E_MUSIC_TYPE, string> DicResourceKey = new Dictionary<E_MUSIC_TYPE, string>();


        public MusicData(int id, string composer, string title, bool isLock, string resourceKey = "")
        {
            Id = id;
            Composer = composer;
            Title = title;
            IsLock = isLock;

            // With base key "bgm01", the keys are bgm01_onVo, bgm01_offVo and bgm01_loop.
            DicResourceKey.Add(E_MUSIC_TYPE.ON_VOCAL, string.Format("{0}_onVo", resourceKey));
            DicResourceKey.Add(E_MUSIC_TYPE.OFF_VOCAL, string.Format("{0}_offVo", resourceKey));
            DicResourceKey.Add(E_MUSIC_TYPE.LOOP, string.Format("{0}_loop", resourceKey));
        }

        public string getKey(E_MUSIC_TYPE musicType)
        {
            // The indexer throws KeyNotFoundException for a type with no key, such as MAX.
            return DicResourceKey[musicType];
        }

        public void unlock()
        {
            IsLock = false;
        }
    }

    /// <summary>
    /// A callback that update runs once getPlayTime reaches eventStartTime.
    /// </summary>
    public class DuringSongEvent
    {
        public float eventStartTime;
        public Action eventCallBack;
    }

    public E_MUSIC_TYPE MusicType { get; private set; }

    public E_PLAY_TYPE PlayType { get; private set; }

    public bool IsPlaying { get; private set; }

    public event Action<MusicData> onPlaySong;
    public event Action<MusicData> onUnpauseSong;
    public event Action onStopSong;

    private List<MusicData> playList;
    /// <summary>
    /// Entry n is the playList index played at position n.
    /// </summary>
    private List<int> orderIdx;

    private Queue<DuringSongEvent> duringEventQueue;
    private DuringSongEvent currentEvent;

    /// <summary>
    /// A position in orderIdx, not in playList. Convert it with
    /// playList[orderIdx[currentOrderIdx]].
    /// </summary>
    private int currentOrderIdx;
    private float untilNextSongTime;
    private float timer;

    /// <summary>
    /// When true, update unloads the finished song's clip before moving on.
    /// </summary>
    private bool isUnloadEveryTime;

    private void _loadClip(string name)
    {
        if (string.IsNullOrEmpty(name))
            return;
        Singleton<GS_AudioMng>.Instance.loadAudioClip(name, GS_AudioMng.E_LOAD_TYPE.GAME);
    }

    private void _unloadClip(string name)
    {
        if (string.IsNullOrEmpty(name))
            return;
        Singleton<GS_AudioMng>.Instance.unloadAudioClip(name);
    }

    private void _unloadCurrentPlayClip()
    {
        var idx = orderIdx[currentOrderIdx];
        var currentKey = playList[idx].getKey(MusicType);
        _unloadClip(currentKey);
    }

    private void _endSong()
    {
        // SEQUENTIAL and SHUFFLE differ only in the contents of orderIdx, so both advance with
        // next.
        switch (PlayType)
        {
            case E_PLAY_TYPE.SEQUENTIAL:    next(); break;
            case E_PLAY_TYPE.SHUFFLE:       next(); break;

            case E_PLAY_TYPE.ONE_REPEAT:
                // Repeat restarts the same song from time 0 by playing it again by its id.
                var currentIdx = orderIdx[currentOrderIdx];
                var id = playList[currentIdx].Id;
                setPlayTime(0);
                play(id);
                break;
        }
    }

    // 指定したIDのプレイリスト内での相対再生インデックスを返す
    private int _getPlayIdx(int id)
    {
        // In shuffle mode the playList index is looked up inside orderIdx to get the position.
        // Otherwise the playList index is used as the position directly. An unknown id gives -1.
        if (PlayType == E_PLAY_TYPE.SHUFFLE)
        {
            var data = getMusicData(id);
            var playListIdx = playList.IndexOf(data);
            var idx = orderIdx.IndexOf(playListIdx);
            return idx;
        }
        else
        {
            var data = getMusicData(id);
            var idx = playList.IndexOf(data);
            return idx;
        }
    }  

    /// <summary>
    /// Must run before any other member, because it creates the list and queue fields, which are
    /// otherwise null. Calling it again discards all registered songs and queued events.
    /// </summary>
    public void setup(
        E_PLAY_TYPE     defaultPlayType     = E_PLAY_TYPE.SEQUENTIAL, 
        E_MUSIC_TYPE    defaultMusicType    = E_MUSIC_TYPE.ON_VOCAL, 
        float           untilNextSongTime   = .5f,
        bool            isUnloadEveryTime   = false)
    {
        PlayType = defaultPlayType;
        MusicType = defaultMusicType;

        this.untilNextSongTime = untilNextSongTime;
        this.isUnloadEveryTime = isUnloadEveryTime;

        timer = 0;
        IsPlaying = false;

        playList = new List<MusicData>();
        orderIdx = new List<int>();
        duringEventQueue = new Queue<DuringSongEvent>();
    }

    public void setPlayType(E_PLAY_TYPE playType)
    {
        PlayType = playType;
        // The playList index being played is saved before orderIdx is rebuilt. It is then found
        // again, so the same song stays current in the new order.
        var oldCurrentIndex = orderIdx[currentOrderIdx];

        // シャッフル用リストを初期化
        orderIdx.Clear();

        if(PlayType == E_PLAY_TYPE.SHUFFLE)
        {
            // シャッフル再生用リストを生成
            orderIdx = GS_Math.getNotConflictRandom(playList.Count);
        }
        else
        {
            // The order-mode list is the identity: with 3 songs, orderIdx becomes [0,1,2].
            for (var i = 0; i < playList.Count; i++)
            {
                orderIdx.Add(i); 
            }
        }

        // 相対インデックスを設定
        currentOrderIdx = orderIdx.IndexOf(oldCurrentIndex);
    }

    public void setMusicType(E_MUSIC_TYPE musicType)
    {
        // Takes effect on the next play. The song now playing keeps its clip.
        MusicType = musicType;
    }

    public void update()
    {
        if (!IsPlaying)
            return;

        // Once the BGM stops, silence is summed. With untilNextSongTime at 0.5 and 60 fps, the
        // song ends around the 31st frame, the first frame where the total exceeds 0.5.
        if (!Singleton<GS_AudioMng>.Instance.isPlayBgm())
        {
            timer += Time.deltaTime;
            if (timer > untilNextSongTime)
            {
                timer = 0;

                // The clip is unloaded before _endSong changes currentOrderIdx, so the finished
                // song's clip is the one released.
                if (isUnloadEveryTime)
                    _unloadCurrentPlayClip();

                _endSong();
            }
        }

        // At most one event fires per frame. The next event in the queue becomes current and is
        // first checked on the following frame.
        if (currentEvent != null && currentEvent.eventStartTime <= getPlayTime())
        {
            currentEvent.eventCallBack();
            
            currentEvent = null;

            // An empty queue leaves currentEvent null, which stops event checks until another
            // event is registered.
            if (duringEventQueue.Count == 0)
                return;

            currentEvent = duringEventQueue.Dequeue();
        }
    }

    public void registerMusicData(MusicData data)
    {
        // Contains compares references here, so the same MusicData instance is added only once,
        // but two instances with equal Id are both added.
        if (playList.Contains(data))
            return;

        playList.Add(data);
        // Appends the next identity position: with 2 songs already registered, the third gets
        // entry 2.
        orderIdx.Add(orderIdx.Count);
    }

    /// <summary>
    /// Only the vocal and instrumental clips are unloaded, matching what
    /// loadClipFromRegisteredMusic loads. The order list is emptied with the play list.
    /// </summary>
    public void removeMusicData()
    {
        for(int i=0; i< playList.Count; ++i)
        {
            var data = playList[i];
            _unloadClip(data.getKey(E_MUSIC_TYPE.ON_VOCAL));
            _unloadClip(data.getKey(E_MUSIC_TYPE.OFF_VOCAL));
        }
        playList.Clear();
        orderIdx.Clear();
    }

    /// <summary>
    /// Preloads only the vocal and off-vocal clips. Loop clips are loaded when play needs them.
    /// </summary>
    public void loadClipFromRegisteredMusic()
    {
        for (int i = 0; i < playList.Count; ++i)
        {
            var data = playList[i];
            _loadClip(data.getKey(E_MUSIC_TYPE.ON_VOCAL));
            _loadClip(data.getKey(E_MUSIC_TYPE.OFF_VOCAL));
        }
    }

    // インデックスで指定曲を再生
    // 相対インデックスを更新する
    public void play(int id)
    {
        // An unknown id makes data null, and the next line throws NullReferenceException.
        var data = getMusicData(id);
        var key = data.getKey(MusicType);

        if (string.IsNullOrEmpty(key))
            return;
        _loadClip(key);

        IsPlaying = true;

        // Records this song's play position, so next, previous and unpause continue from it.
        currentOrderIdx = _getPlayIdx(id);

        Singleton<GS_AudioMng>.Instance.setBgmLoop(false);
        Singleton<GS_AudioMng>.Instance.playBGM(key, GS_AudioMng.E_BGM_LOOP_MODE.NONE, .5f);
        onPlaySong?.Invoke(data);
    }

    /// <summary>
    /// Starts the shuffled order from its top, read through the order list like the rest.
    /// </summary>
    public void playRadom()
    {
        // Position 0 is played as is; unlike next, locked songs are not skipped here.
        currentOrderIdx = 0;
        var data = playList[orderIdx[currentOrderIdx]];
        var key = data.getKey(MusicType);

        if (string.IsNullOrEmpty(key))
            return;
        _loadClip(key);

        IsPlaying = true;

        Singleton<GS_AudioMng>.Instance.setBgmLoop(false);
        Singleton<GS_AudioMng>.Instance.playBGM(key, GS_AudioMng.E_BGM_LOOP_MODE.NONE, 1f);
        onPlaySong?.Invoke(data);
    }

    public void stop(float fadeTime)
    {
        IsPlaying = false;
        Singleton<GS_AudioMng>.Instance.stopBGM(fadeTime);
        onStopSong?.Invoke();
    }

    public void pause()
    {
        // Clearing IsPlaying also stops update from advancing songs and firing events while
        // paused.
        IsPlaying = false;
        Singleton<GS_AudioMng>.Instance.pauseBGM();
        onStopSong?.Invoke();
    }

    public void unpause()
    {
        IsPlaying = true;
        Singleton<GS_AudioMng>.Instance.unpauseBGM();
        var idx = orderIdx[currentOrderIdx];
        var id = playList[idx].Id;
        var data = getMusicData(id);
        onUnpauseSong?.Invoke(data);
    }

    /// <summary>
    /// Wraps from the last position to the first and skips locked songs by recursion. If every song
    /// is locked, it stops on the next one without playing.
    /// </summary>
    public void next()
    {
        if (!IsPlaying)
            return;

        // Wraps around: with 4 songs at position 3, 3+1 is 4 and 4 % 4 is 0. An empty play list
        // throws DivideByZeroException here.
        currentOrderIdx++;
        currentOrderIdx %= playList.Count;

        var idx = orderIdx[currentOrderIdx];
        var id = playList[idx].Id;

        setPlayTime(0);

        if (getMusicData(id).IsLock)
        {
            // Recursion runs only while some song is unlocked. Each call moves one position, so it
            // reaches that song within playList.Count steps.
            if (IsPlaying && playList.Exists(x => !x.IsLock))
                next();
            return;
        }
        play(id);
    }

    public void previous()
    {
        if (!IsPlaying)
            return;

        currentOrderIdx--;
        // Wraps -1 to the last position by using orderIdx.Count.
        currentOrderIdx = currentOrderIdx == -1 ? orderIdx.Count - 1 : currentOrderIdx;

        var idx = orderIdx[currentOrderIdx];
        var id = playList[idx].Id;

        setPlayTime(0);

        if (getMusicData(id).IsLock)
        {
            if (IsPlaying && playList.Exists(x => !x.IsLock))
                previous();
            return;
        }
        play(id);
    }

    public float getSongLength(int id)
    {
        var key = getMusicData(id).getKey(MusicType);
        var clip = Singleton<GS_AudioMng>.Instance.getClip(key);
        // Returns 0 when getClip gives null for the key.
        if (clip != null)
            return clip.length;
        return 0f;
    }

    public float getCurrentSongLength()
    {
        var idx = orderIdx[currentOrderIdx];
        var key = playList[idx].getKey(MusicType);
        var clip = Singleton<GS_AudioMng>.Instance.getClip(key);
        if (clip != null)
            return clip.length;
        return 0f;
    }

    public float getPlayTime()
    {
        return Singleton<GS_AudioMng>.Instance.getPlayTime();
    }

    public void setPlayTime(float time)
    {
        Singleton<GS_AudioMng>.Instance.setPlayTime(time);
    }

    public void unlockMusicData(int id)
    {
        // An unknown id makes FirstOrDefault return null, and the unlock call then throws
        // NullReferenceException.
        playList.Where(x => x.Id == id).FirstOrDefault().unlock();
    }

    public MusicData getMusicData(int id)
    {
        // A linear search that returns the first song with this id, or null.
        return playList.Where(x => x.Id == id).FirstOrDefault();
    }

    /// <summary>
    /// Events are expected in ascending start time. With none current, the event becomes current;
    /// later ones wait in the queue.
    /// </summary>
    public void registerDuringMusicEvent(DuringSongEvent setEvent)
    {
        duringEventQueue.Enqueue(setEvent);
        // With no current event, this one is taken out of the queue at once, so it fires only once.
        if (currentEvent == null)
            currentEvent = duringEventQueue.Dequeue();
    }

    public void clearDuringMusicEvent()
    {
        // Drops both the queued events and the current one, so nothing fires until new events are
        // registered.
        duringEventQueue.Clear();
        currentEvent = null;
    }

    public override string ToString()
    {
        // The overload below does not read the format string.
        return ToString("", CultureInfo.CurrentCulture);
    }

    public string ToString(string format, IFormatProvider formatProvider)
    {
        // Needs a current song. With an empty play list, this indexing throws.
        var idx = orderIdx[currentOrderIdx];
        var id = playList[idx].Id;
        var playingSongData = getMusicData(id);
        // Times are cut to whole seconds and split into minutes and seconds: 125.7 gives 02:05.
        var playTimeMinutes = ((int)getPlayTime() / 60).ToString("00");
        var playTimeSeconds = ((int)getPlayTime() % 60).ToString("00");
        var songLengthMinutes = ((int)getCurrentSongLength() / 60).ToString("00");
        var songLengthSeconds = ((int)getCurrentSongLength() % 60).ToString("00");

        string log = "\n";
        log += string.Format("PlayType : {0} \n", PlayType);
        log += string.Format("MusicType : {0}\n", MusicType);
        log += string.Format("IsPlaying : {0}\n", IsPlaying);
        log += string.Format("currentOrderIdx : {0} \n", currentOrderIdx);
        log += string.Format("playList.Count : {0}\n", playList.Count);
        log += string.Format("再生中の曲 : ID[{0}], 作曲者[{1}], 曲名[{2}]\n", playingSongData.Id, playingSongData.Composer, playingSongData.Title);
        log += playTimeMinutes + ":" + playTimeSeconds + " / " + songLengthMinutes + ":" + songLengthSeconds;
        return log;
    }
}
