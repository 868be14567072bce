/*
 * Stores an open or locked flag for each song, keyed by the song table's ID column, with song "1"
 * open on first start. MusicLv caches how many songs are open. It is recomputed after first-time
 * setup, in the constructor, and on each setIsOpen call, so writing IS_OPEN any other way leaves
 * it stale until checkMusicLv runs. MaxMusicLv is simply the total number of songs.
 */
using Constant;
using System.Linq;

/// <summary>
/// 曲セーブデータ
/// </summary>
public class MusicSaveData : BaseSaveDataDictionary<U_MUSIC>
{
    public int MusicLv { get; private set; }
    public int MaxMusicLv => dicData.Count();
    
    protected override void _initData()
    {
        var musicTable = Singleton<GameData>.Instance.MusicTable.getTableData();
        foreach(var key in musicTable.Keys)
        {
            var id = (string)(musicTable[key]["ID"]);
            var data = new U_MUSIC
            {
                MUSIC_ID = id,
                IS_OPEN = (byte) C_BOOL.FALSE,
            };
            dicData.Add(id, data);
        }

        // 本来開いてる曲
        dicData["1"].IS_OPEN = (byte)C_BOOL.TRUE;
        // Needed because the open count just changed after song "1" was unlocked.
        checkMusicLv();
    }
    
    public MusicSaveData(string key) : base(key)
    {
        // Recomputes the cached count from whatever the base constructor left in the dictionary.
        checkMusicLv();
    }

    public void checkMusicLv()
    {
        MusicLv = dicData.Where(x => x.Value.IS_OPEN == (byte)C_BOOL.TRUE).Count();
    }
    
    public void setIsOpen(string id,bool isOpen)
    {
        // Unknown ids throw. The cached count is refreshed right after the flag changes.
        dicData[id].IS_OPEN = (byte)(isOpen ? C_BOOL.TRUE : C_BOOL.FALSE);
        checkMusicLv();
    }
    
    public bool isOpen(string id)
    {
        return dicData[id].IS_OPEN == (byte)C_BOOL.TRUE;
    }

    public bool isOpenAll()
    {
        // True when no song has its open flag set to false.
        return dicData.Where(x => x.Value.IS_OPEN == (byte) C_BOOL.FALSE).Count() == 0;
    }
}
