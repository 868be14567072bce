/// <summary>
/// Answers music lookups by integer id, turning the id into its decimal string (7 becomes "7") to
/// index tableData. When that key is absent it falls back to 1.0f for speed, or to an empty string
/// for resource key, title and composer. The total music count is taken from tableData.Count on the
/// first call to getMaxMusicCount and then cached, with -1 in maxMusic meaning "not yet counted",
/// so rows added later are not reflected. The Speed cell is unboxed and must hold a float.
/// </summary>
public class MusicTable : TableBase
{
    private int maxMusic;

    public const string ID = "ID";
    public const string RESOURCE_KEY = "ResourceKey";
    public const string TITLE = "Title";
    public const string COMPOSER = "Composer";
    public const string CHARA = "Chara";
    public const string SPEED = "Speed";

	public MusicTable(string fileName) : base(fileName)
	{
        maxMusic = -1;
	}


    /// <summary>
    /// 最大楽曲数を返す
    /// </summary>
    public int getMaxMusicCount()
    {
        if (-1 == maxMusic)
        {
            maxMusic = tableData.Count;
        }
        return maxMusic;
    }


    /// <summary>
    /// アニメーション速度を返す
    /// </summary>
    public float getAnimSpeed(int id)
    {
        string wordId = id.ToString();

        if (!tableData.ContainsKey(wordId))
        {
			return 1.0f;
		}

		return (float)tableData[wordId][SPEED];
	}


	/// <summary>
	/// リソースキーを返す
	/// </summary>
	public string getResourceKey(int id)
    {
        string wordId = id.ToString();

        if (!tableData.ContainsKey(wordId))
        {
            return "";
        }

        return tableData[wordId][RESOURCE_KEY].ToString();
    }


    /// <summary>
    /// タイトルを返す
    /// </summary>
    public string getTitle(int id)
    {
        string wordId = id.ToString();

        if (!tableData.ContainsKey(wordId))
        {
            return "";
        }

        return tableData[wordId][TITLE].ToString();
    }


	/// <summary>
    /// 作曲者を返す
    /// </summary>
	public string getComposer(int id)
    {
		string wordId = id.ToString();

		if (!tableData.ContainsKey(wordId))
		{
			return "";
		}

		return tableData[wordId][COMPOSER].ToString();
	}
}
