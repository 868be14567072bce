//--------------------------------------------------------------------------------------------------
/**
	@file	SettingSaveData.cs
	@brief	セーブ/ロード(設定)データ実装
*/
//--------------------------------------------------------------------------------------------------

//==============================================================================
/**
    @brief  設定のセーブデータ
*/
//==============================================================================
public class SettingSaveData : BaseSaveData<U_SETTING>
{
    //--------------------------------------------------------------------------------------------------
    // ■ public.
    //--------------------------------------------------------------------------------------------------

    // セーブ対象データ
    /** キー入力: PAINT */
    public GS_Input.E_KEY KEY_PAINT
    {
        // Each binding is stored as a byte and cast back to E_KEY on read; the setter's cast keeps
        // only the low byte of a larger value.
        get => (GS_Input.E_KEY)this.data.KEY_PAINT;
        set => this.data.KEY_PAINT = (byte)value;
    }
    /** キー入力: CHECK */
    public GS_Input.E_KEY KEY_CHECK
    {
        get => (GS_Input.E_KEY)this.data.KEY_CHECK;
        set => this.data.KEY_CHECK = (byte)value;
    }
    /** キー入力: MARK */
    public GS_Input.E_KEY KEY_MARK
    {
        get => (GS_Input.E_KEY)this.data.KEY_MARK;
        set => this.data.KEY_MARK = (byte)value;
    }
    /** キー入力: HINT */
    public GS_Input.E_KEY KEY_HINT
    {
        get => (GS_Input.E_KEY)this.data.KEY_HINT;
        set => this.data.KEY_HINT = (byte)value;
    }

    /// <summary>
    /// Returns the first other action already bound to key, tested in the order PAINT, CHECK, MARK,
    /// HINT, or MAX if there is none. changeTarget is excluded, so rebinding an action to its own
    /// key finds no duplicate. Example: PAINT=A and CHECK=B, changeTarget PAINT and key B; only
    /// check is true, so CHECK is returned.
    /// </summary>
    private E_KEY_ACTION _checkDuplicateKey(E_KEY_ACTION changeTarget, GS_Input.E_KEY key)
    {
        E_KEY_ACTION duplicateKey = E_KEY_ACTION.MAX;

        // ペイントキーの重複確認
        bool paint = key == this.KEY_PAINT && changeTarget != E_KEY_ACTION.PAINT;
        // チェックキーの重複確認
        bool check = key == this.KEY_CHECK && changeTarget != E_KEY_ACTION.CHECK;
        // マークキーの重複確認
        bool mark = key == this.KEY_MARK && changeTarget != E_KEY_ACTION.MARK;
        // ヒントキーの重複確認
        bool hint = key == this.KEY_HINT && changeTarget != E_KEY_ACTION.HINT;

        // If more than one action already holds key, only the first in this order is reported and
        // swapped.
        if (paint) { duplicateKey = E_KEY_ACTION.PAINT; }
        else if (check) { duplicateKey = E_KEY_ACTION.CHECK; }
        else if (mark) { duplicateKey = E_KEY_ACTION.MARK; }
        else if (hint) { duplicateKey = E_KEY_ACTION.HINT; }

        return duplicateKey;
    }


    //--------------------------------------------------------------------------------------------------
    /*!
        @brief  データの初期化
    */
    //--------------------------------------------------------------------------------------------------
    protected override void _initData()
    {
        // Volumes start from the game config defaults, and all BGM choices from the music config
        // defaults.
        this.data.VOLUME_BGM = Config.game.InitBgmVolume;
        this.data.VOLUME_SE = Config.game.InitSeVolume;
        this._initAllSettingBgm();

        // キー入力初期化
        this.data.KEY_PAINT = (byte)GS_Input.E_KEY.A;
        // These defaults match resetKeySetting, so a reset restores the fresh-data bindings.
        this.data.KEY_CHECK = (byte)GS_Input.E_KEY.B;
        this.data.KEY_MARK = (byte)GS_Input.E_KEY.X;
        this.data.KEY_HINT = (byte)GS_Input.E_KEY.Y;
        
        // アシストモードのデフォルト値はON
        this.data.ASSIST_ON = 1;
    }

    private void _initAllSettingBgm() {
        this.initPuzzleBgm();
        this.initMainBgm();
    }

    public bool isAssistModeOn() {
        // Any stored value other than 1 reads as off.
        return this.data.ASSIST_ON == 1;
    }

    public void setAssistMode(bool isOn) {
        this.data.ASSIST_ON = (byte)(isOn ? 1 : 0);
    }

    public int getVolume(E_VOLUME type)
    {
        // Only BGM_VOL and SE_VOL have arms; MAX or any other value throws.
        return type switch
        {
            E_VOLUME.BGM_VOL => this.data.VOLUME_BGM,
            E_VOLUME.SE_VOL => this.data.VOLUME_SE,
        };
    }

    public void setVolume(E_VOLUME type, int vol)
    {
        // Unlike getVolume, an unmatched type is ignored here and nothing is written.
        switch (type)
        {
            case E_VOLUME.BGM_VOL: this.data.VOLUME_BGM = vol; break;
            case E_VOLUME.SE_VOL: this.data.VOLUME_SE = vol; break;
        }
    }

    /// <summary>BGMを取得する </summary>
    /// <param name="type">Bgm設定タイプ</param>
    /// <returns>BGM</returns>
    public string getBgmKey(E_BGM_SETTING type) {
        return type switch {
            E_BGM_SETTING.PUZZLE_MIKU => this.data.BGM_PUZZLE_MIKU,
            E_BGM_SETTING.PUZZLE_RIN => this.data.BGM_PUZZLE_RIN,
            E_BGM_SETTING.PUZZLE_LEN => this.data.BGM_PUZZLE_LEN,
            E_BGM_SETTING.PUZZLE_LUKA => this.data.BGM_PUZZLE_LUKA,
            E_BGM_SETTING.PUZZLE_MEIKO => this.data.BGM_PUZZLE_MEIKO,
            E_BGM_SETTING.PUZZLE_KAITO => this.data.BGM_PUZZLE_KAITO,
            E_BGM_SETTING.PUZZLE_OTHER => this.data.BGM_PUZZLE_OTHER,
            E_BGM_SETTING.MAIN_MENU => this.data.BGM_MAIN_MENU,
        };
    }

    /// <summary>指定したゲームステージの設定Bgmを取得</summary>
    /// <param name="stage">ゲームステージ</param>
    /// <returns>Bgm</returns>
    public string getBgmKey(GameDef.E_STAGE stage) {
        // Each character stage maps to its own puzzle setting and SP shares PUZZLE_OTHER; a stage
        // with no arm throws.
        E_BGM_SETTING type = stage switch {
            GameDef.E_STAGE.MIKU => E_BGM_SETTING.PUZZLE_MIKU,
            GameDef.E_STAGE.RIN => E_BGM_SETTING.PUZZLE_RIN,
            GameDef.E_STAGE.LEN => E_BGM_SETTING.PUZZLE_LEN,
            GameDef.E_STAGE.LUKA => E_BGM_SETTING.PUZZLE_LUKA,
            GameDef.E_STAGE.MEIKO => E_BGM_SETTING.PUZZLE_MEIKO,
            GameDef.E_STAGE.KAITO => E_BGM_SETTING.PUZZLE_KAITO,
            GameDef.E_STAGE.SP => E_BGM_SETTING.PUZZLE_OTHER,
        };

        return this.getBgmKey(type);
    }

    /// <summary>BGMを設定</summary>
    /// <param name="type">Bgm設定タイプ</param>
    /// <param name="bgmKey">Bgmのキー</param>
    public void setBgmKey(E_BGM_SETTING type, string bgmKey) {
        switch(type) {
            case E_BGM_SETTING.PUZZLE_MIKU: this.data.BGM_PUZZLE_MIKU = bgmKey; break;
            case E_BGM_SETTING.PUZZLE_RIN: this.data.BGM_PUZZLE_RIN = bgmKey; break;
            case E_BGM_SETTING.PUZZLE_LEN: this.data.BGM_PUZZLE_LEN = bgmKey; break;
            case E_BGM_SETTING.PUZZLE_LUKA: this.data.BGM_PUZZLE_LUKA = bgmKey; break;
            case E_BGM_SETTING.PUZZLE_MEIKO: this.data.BGM_PUZZLE_MEIKO = bgmKey; break;
            case E_BGM_SETTING.PUZZLE_KAITO: this.data.BGM_PUZZLE_KAITO = bgmKey; break;
            case E_BGM_SETTING.PUZZLE_OTHER: this.data.BGM_PUZZLE_OTHER = bgmKey; break;
            case E_BGM_SETTING.MAIN_MENU: this.data.BGM_MAIN_MENU = bgmKey; break;
        }
    }

    public void initPuzzleBgm() {
        // The loop relies on PUZZLE_MIKU through PUZZLE_OTHER being contiguous enum values 0 to 6,
        // and on DefaultSettingBGMs being indexed by E_BGM_SETTING.
        for(E_BGM_SETTING type = E_BGM_SETTING.PUZZLE_MIKU; type <= E_BGM_SETTING.PUZZLE_OTHER; type++) {
            var bgmKey = Config.music.DefaultSettingBGMs[(int)type];
            this.setBgmKey(type, bgmKey);
        }
    }

    public void initMainBgm() {
        // MAIN_MENU is index 7, so DefaultSettingBGMs needs at least eight entries.
        var bgmKey = Config.music.DefaultSettingBGMs[(int)E_BGM_SETTING.MAIN_MENU];
        this.setBgmKey(E_BGM_SETTING.MAIN_MENU, bgmKey);
    }

    /// <summary>
    /// Binds key to changeTarget and, if another action already held key, gives that action
    /// changeTarget's old key so no two actions share one. Example: PAINT=A and CHECK=B,
    /// setKey(PAINT, B): the duplicate is CHECK and originalKey is A, so PAINT becomes B and CHECK
    /// becomes A.
    /// </summary>
    public void setKey(E_KEY_ACTION changeTarget, GS_Input.E_KEY key)
    {
        // キーが重複した時に入れ替えをするため、元々のキー割当てを保留
        E_KEY_ACTION duplicateKey = this._checkDuplicateKey(changeTarget, key);
        // If changeTarget is MAX, no case below matches and originalKey stays NEUTRAL; the swap
        // step would then write NEUTRAL to any action holding key.
        GS_Input.E_KEY originalKey = GS_Input.E_KEY.NEUTRAL;

        switch (changeTarget)
        {
            case E_KEY_ACTION.PAINT: originalKey = this.KEY_PAINT; this.KEY_PAINT = key; break;
            case E_KEY_ACTION.CHECK: originalKey = this.KEY_CHECK; this.KEY_CHECK = key; break;
            case E_KEY_ACTION.MARK: originalKey = this.KEY_MARK; this.KEY_MARK = key; break;
            case E_KEY_ACTION.HINT: originalKey = this.KEY_HINT; this.KEY_HINT = key; break;
        }

        // originalKey must have been captured before the assignment above overwrote it, or the
        // swap would copy the new key.
        switch (duplicateKey)
        {
            // キーの入れ替え
            case E_KEY_ACTION.PAINT: this.KEY_PAINT = originalKey; break;
            case E_KEY_ACTION.CHECK: this.KEY_CHECK = originalKey; break;
            case E_KEY_ACTION.MARK: this.KEY_MARK = originalKey; break;
            case E_KEY_ACTION.HINT: this.KEY_HINT = originalKey; break;
        }
    }

    public GS_Input.E_KEY getKey(E_KEY_ACTION target)
    {
        // Only the four actions have arms; MAX throws.
        GS_Input.E_KEY key = target switch
        {
            E_KEY_ACTION.PAINT => this.KEY_PAINT,
            E_KEY_ACTION.CHECK => this.KEY_CHECK,
            E_KEY_ACTION.MARK => this.KEY_MARK,
            E_KEY_ACTION.HINT => this.KEY_HINT,
        };

        return key;
    }

    public void resetKeySetting()
    {
        // ボタン関係を初期化
        this.data.KEY_PAINT = (byte)GS_Input.E_KEY.A;
        // Only the bindings are reset; volumes, BGM choices, assist mode and screen settings stay.
        this.data.KEY_CHECK = (byte)GS_Input.E_KEY.B;
        this.data.KEY_MARK = (byte)GS_Input.E_KEY.X;
        this.data.KEY_HINT = (byte)GS_Input.E_KEY.Y;
    }

    public void setScreenMode(int nFullScreen, int nWindowSize)
    {
        // ゲーム起動中に設定保存
        this.data.FULLSCREEN = (byte)nFullScreen;
        // Both ints are narrowed to bytes, so values outside 0 to 255 keep only their low byte.
        this.data.WINDOW_SIZE = (byte)nWindowSize;
    }

    //==========================================================================
    // 【公開定数】
    //==========================================================================
    // ゲーム設定種別
    public enum E_VOLUME
    {
        BGM_VOL,	// BGM 音量

        SE_VOL,		// SE 音量

        /// <summary>
        /// MAX is a count marker, not a volume type.
        /// </summary>
        MAX,		// ゲーム設定 要素数
    }

    /// <summary>BGM設定種別</summary>
    public enum E_BGM_SETTING {
        /// <summary>
        /// The order matters: initPuzzleBgm steps from PUZZLE_MIKU to PUZZLE_OTHER, and each value
        /// indexes DefaultSettingBGMs.
        /// </summary>
        PUZZLE_MIKU,
        PUZZLE_RIN,
        PUZZLE_LEN,
        PUZZLE_LUKA,
        PUZZLE_MEIKO,
        PUZZLE_KAITO,
        PUZZLE_OTHER,

        /// <summary>
        /// Placed after the puzzle entries so that initPuzzleBgm's range stops before it.
        /// </summary>
        MAIN_MENU,

        MAX
    }

    /// <summary>キー設定種別</summary>
    public enum E_KEY_ACTION
    {
        /// <summary>
        /// The values are used as indexes into PS_KeyMask.maskImages.
        /// </summary>
        PAINT,		// 塗りつぶし
        CHECK,      // 答え合わせ
        MARK,		// 不正解印
        HINT,		// ヒント
        /// <summary>
        /// MAX also serves as "no action": _checkDuplicateKey returns it when nothing clashes, and
        /// the button and mask code skip it.
        /// </summary>
        MAX,        // キー設定要素数
    }
}
