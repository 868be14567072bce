/*
 * Saved state of one music track: its ID and an open flag, starting at 0.
 */
using UnityEngine;

/// <summary>
/// 音楽
/// </summary>
[System.Serializable]
public class U_MUSIC
{
    public string MUSIC_ID { get; set; }
    public byte IS_OPEN { get; set; }
    public U_MUSIC()
    {
        MUSIC_ID = "";
        IS_OPEN = 0;
    }
}
