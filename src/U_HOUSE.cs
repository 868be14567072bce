/*
 * Saves the room layout: a preset ID, one byte per room part giving its type number, and the
 * illustration ID shown as the poster. getType and setType let callers address a part through the
 * E_PARTS enum brought in by the static using, instead of naming each property. The default
 * constructor starts every part at 1, and the copy constructor duplicates another layout field by
 * field. resetData sets every part to 0 and keeps the preset.
 */
using UnityEngine;
using static PS_RoomParts;

/// <summary>
/// 部屋
/// </summary>
[System.Serializable]
public class U_HOUSE
{
    /// <summary>
    /// Not touched by getType, setType or resetData. Only the constructors set it.
    /// </summary>
    public byte PRESET_ID { get; set; }
    public byte DESK { get; set; }
    public byte TABLE { get; set; }
    public byte MUSIC { get; set; }
    public byte RACK { get; set; }
    public byte STOOL { get; set; }
    public byte PHOTO { get; set; }
    public byte WINDOW { get; set; }
    public byte CURTAIN { get; set; }
    public byte WALL { get; set; }
    public byte FLOOR { get; set; }
    public byte SOFA { get; set; }
    public byte POSTER_FRAME { get; set; }
    public byte CLOCK { get; set; }
    public byte BOOK_SHELF { get; set; }
    public byte TV { get; set; }
    public byte SHELF_R { get; set; }
    public byte RUG { get; set; }
    public byte FRONT_L { get; set; }
    public byte CALENDER { get; set; }
    public byte FRONT_R { get; set; }
    public byte PLANT { get; set; }
    public byte CHAIR { get; set; }
    public byte PUPPET { get; set; }
    public byte MASCOT { get; set; }
    /// <summary>
    /// Holds an illustration ID string. Both the constructor and resetData fall back to
    /// "Illust_Title_1".
    /// </summary>
    public string POSTER_TYPE { get; set; }
    public U_HOUSE()
    {
        // Every part starts at 1 here, whereas resetData uses 0, so a new layout and a reset
        // layout differ.
        PRESET_ID = 0;
        PLANT = 1;
        MASCOT = 1;
        DESK = 1;
        TABLE = 1;
        MUSIC = 1;
        RACK = 1;
        STOOL = 1;
        PHOTO = 1;
        WALL = 1;
        WINDOW = 1;
        CURTAIN = 1;
        FLOOR = 1;
        POSTER_FRAME = 1;
        SOFA = 1;
        CLOCK = 1;
        BOOK_SHELF = 1;
        TV = 1;
        SHELF_R = 1;
        RUG = 1;
        FRONT_L = 1;
        CALENDER = 1;
        FRONT_R = 1;
        CHAIR = 1;
        PUPPET = 1;
        POSTER_TYPE = "Illust_Title_1";
    }

    /// <summary>
    /// Field-by-field copy. Because POSTER_TYPE is an immutable string, the new layout shares
    /// nothing mutable with other. Passing null throws on the first read.
    /// </summary>
    public U_HOUSE(U_HOUSE other)
    {
        this.PRESET_ID = other.PRESET_ID;
        DESK = other.DESK;
        TABLE = other.TABLE;
        MUSIC = other.MUSIC;
        RACK = other.RACK;
        STOOL = other.STOOL;
        PHOTO = other.PHOTO;
        WALL = other.WALL;
        WINDOW = other.WINDOW;
        CURTAIN = other.CURTAIN;
        FLOOR = other.FLOOR;
        POSTER_FRAME = other.POSTER_FRAME;
        SOFA = other.SOFA;
        CLOCK = other.CLOCK;
        BOOK_SHELF = other.BOOK_SHELF;
        TV = other.TV;
        SHELF_R = other.SHELF_R;
        RUG = other.RUG;
        FRONT_L = other.FRONT_L;
        CALENDER = other.CALENDER;
        FRONT_R = other.FRONT_R;
        PLANT = other.PLANT;
        CHAIR = other.CHAIR;
        PUPPET = other.PUPPET;
        MASCOT = other.MASCOT;
        POSTER_TYPE = other.POSTER_TYPE;
    }

    /// <summary>
    /// パーツタイプ
    /// </summary>
    /// <returns></returns>
    public int getType(E_PARTS parts)
    {
        // Maps each enum member to its property, widening the byte to int. A part without a case
        // returns 0, which cannot be told apart from a part stored as 0.
        switch (parts)
        {
            case E_PARTS.DESK: return DESK;
            case E_PARTS.TABLE: return TABLE;
            case E_PARTS.MUSIC: return MUSIC;
            case E_PARTS.RACK: return RACK;
            case E_PARTS.STOOL: return STOOL;
            case E_PARTS.PHOTO: return PHOTO;
            case E_PARTS.WALL: return WALL;
            case E_PARTS.WINDOW: return WINDOW;
            case E_PARTS.CURTAIN: return CURTAIN;
            case E_PARTS.FLOOR: return FLOOR;
            case E_PARTS.SOFA: return SOFA;
            case E_PARTS.POSTER_FRAME: return POSTER_FRAME;
            case E_PARTS.CLOCK: return CLOCK;
            case E_PARTS.BOOK_SHELF: return BOOK_SHELF;
            case E_PARTS.TV: return TV;
            case E_PARTS.SHELF_R: return SHELF_R;
            case E_PARTS.RUG: return RUG;
            case E_PARTS.FRONT_L: return FRONT_L;
            // The enum spells CALENDAR and the property is CALENDER. Renaming either means
            // updating both getType and setType.
            case E_PARTS.CALENDAR: return CALENDER;
            case E_PARTS.FRONT_R: return FRONT_R;
            case E_PARTS.PLANT: return PLANT;
            case E_PARTS.CHAIR: return CHAIR;
            case E_PARTS.PUPPET: return PUPPET;
            case E_PARTS.MASCOT: return MASCOT;
            default: return 0;
        }
    }

    /// <summary>
    /// パーツタイプのセット
    /// </summary>
    /// <param name="parts">パーツ</param>
    /// <param name="type">タイプ</param>
    public void setType(E_PARTS parts, int type)
    {
        // Parts without a case are ignored, so a new enum member needs a case here and in getType.
        switch (parts)
        {
            // The int is narrowed to byte. In the default unchecked context, values outside 0–255
            // wrap, so 256 stores 0 and -1 stores 255.
            case E_PARTS.DESK: DESK = (byte)type; break;
            case E_PARTS.TABLE: TABLE = (byte)type; break;
            case E_PARTS.MUSIC: MUSIC = (byte)type; break;
            case E_PARTS.RACK: RACK = (byte)type; break;
            case E_PARTS.STOOL: STOOL = (byte)type; break;
            case E_PARTS.PHOTO: PHOTO = (byte)type; break;
            case E_PARTS.WALL: WALL = (byte)type; break;
            case E_PARTS.WINDOW: WINDOW = (byte)type; break;
            case E_PARTS.CURTAIN: CURTAIN = (byte)type; break;
            case E_PARTS.FLOOR: FLOOR = (byte)type; break;
            case E_PARTS.SOFA: SOFA = (byte)type; break;
            case E_PARTS.POSTER_FRAME: POSTER_FRAME = (byte)type; break;
            case E_PARTS.CLOCK: CLOCK = (byte)type; break;
            case E_PARTS.BOOK_SHELF: BOOK_SHELF = (byte)type; break;
            case E_PARTS.TV: TV = (byte)type; break;
            case E_PARTS.SHELF_R: SHELF_R = (byte)type; break;
            case E_PARTS.RUG: RUG = (byte)type; break;
            case E_PARTS.FRONT_L: FRONT_L = (byte)type; break;
            case E_PARTS.CALENDAR: CALENDER = (byte)type; break;
            case E_PARTS.FRONT_R: FRONT_R = (byte)type; break;
            case E_PARTS.PLANT: PLANT = (byte)type; break;
            case E_PARTS.CHAIR: CHAIR = (byte)type; break;
            case E_PARTS.PUPPET: PUPPET = (byte)type; break;
            case E_PARTS.MASCOT: MASCOT = (byte)type; break;
        }
    }

    /// <summary>
    /// ポスターのタイプ取得
    /// </summary>
    /// <returns></returns>
    public string getPosterType()
    {
        return POSTER_TYPE;
    }
    /// <summary>
    /// ポスターのタイプを設定
    /// </summary>
    /// <param name="illustId"></param>
    public void setPosterType(string illustId)
    {
        POSTER_TYPE = illustId;
    }

    public void resetData()
    {
        // Parts go to 0 rather than the constructor's 1, and PRESET_ID keeps its value.
        DESK = 0;
        TABLE = 0;
        MUSIC = 0;
        RACK = 0;
        STOOL = 0;
        PHOTO = 0;
        WALL = 0;
        WINDOW = 0;
        CURTAIN = 0;
        FLOOR = 0;
        POSTER_FRAME = 0;
        SOFA = 0;
        CLOCK = 0;
        BOOK_SHELF = 0;
        TV = 0;
        SHELF_R = 0;
        RUG = 0;
        FRONT_L = 0;
        CALENDER = 0;
        FRONT_R = 0;
        PLANT = 0;
        CHAIR = 0;
        PUPPET = 0;
        MASCOT = 0;
        POSTER_TYPE = "Illust_Title_1";
    }
}
