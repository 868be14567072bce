/*
 * Saved state of one achievement: a numeric ID and an integer unlock value, both starting at 0.
 */
using UnityEngine;

/// <summary>
/// 実績
/// </summary>
[System.Serializable]
public class U_ACHIEVEMENT
{
    public int ID { get; set; }
    public int UNLOCK { get; set; }
}
