/*
 * Rolls for treasure drops during a puzzle and spawns the drop effect. init sets the hit chance
 * and the cap and clears the count. lotteryTreasure decides whether a drop happens, and
 * dropTreasure spawns the effect and raises Count. The on-screen counter only catches up with
 * Count when each effect finishes its move.
 */
using System;
using UnityEngine;

public class PS_TreasureSpawner : MonoBehaviour
{
    [SerializeField] private PS_TreasureCount treasureCount;
    [SerializeField] private Transform generateParent;
    /// <summary>
    /// A percentage from 0 to 100 that is compared against the roll in lotteryTreasure.
    /// </summary>
    private int hitProbability;

    public int Count { get; private set; }
    public int MaxCount { get; private set; }
    /// <summary>
    /// Exact equality, so a count pushed past MaxCount through setCount is never treated as full.
    /// </summary>
    public bool IsFull => (Count == MaxCount);

    private void _onEndTreasureAnim()
    {
        // Shows Count as it is when the animation ends, which may include drops that happened
        // after this one started.
        treasureCount.setCount (this.Count);
    }

    public void init (int hitProbability, int maxCount)
    {
        this.hitProbability = hitProbability;
        this.Count = 0;
        this.MaxCount = maxCount;
        treasureCount.setCount (0);
        // Seeds Unity's random generator with the current millisecond, a value from 0 to 999.
        UnityEngine.Random.InitState (DateTime.Now.Millisecond);
    }

    public bool lotteryTreasure() {
        if (Singleton<GameData>.Instance.FurnitureData.IsCompFurniture) { return false; }
        if (this.IsFull) { return false; }
        
        // Random.value is from 0 to 1 inclusive, so hitRand ranges from 0 to 100. With
        // hitProbability 30, a value of 0.25 gives 25 and hits, while 0.3 gives 30 and misses.
        int hitRand = (int)(UnityEngine.Random.value * 100);
        if (hitRand >= this.hitProbability) {
            return false;
        }
        return true;
    }

    public void dropTreasure()
    {
        // 家具の全コンプ判定
        if (Singleton<GameData>.Instance.FurnitureData.IsCompFurniture) { return; }

        // Count goes up now, but the counter label waits for _onEndTreasureAnim. This method
        // itself does not check IsFull.
        this.Count++;
        var tresureEffect = SingletonMono<GS_AddressablesMng>.Instance.getData("TreasureEffect") as GameObject;
        var effect = UnityEngine.Object.Instantiate(tresureEffect, generateParent).GetComponent<PS_Treasure>();
        effect.init();
        // The subscription is what later refreshes the label.
        effect.onEndMove += _onEndTreasureAnim;
        Singleton<GS_AudioMng>.Instance.playSE ("SE_Treasure", GS_AudioMng.E_SE_PLAY_TYPE.LARGE);
    }

    public void setCount (int count) {
        this.Count = count;
        treasureCount.setCount (count);
    }
}
