/*
 * Draws furniture rewards for the result screen and stores the costume id. init creates an empty
 * hit list, then runs one lottery per treasure. Each draw picks a random not-owned furniture
 * entry, sets its get flag, and adds the granted id to HitFurnitures.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

public class PS_ResultReward : MonoBehaviour
{
    private List<string> hitFurnitureIdList;
    public IReadOnlyCollection<string> HitFurnitures
    {
        get { return hitFurnitureIdList; }
    }
    public string CostumeId { get; private set; }

    private void _lotteryTreasure()
    {
        if (GameData.Instance.FurnitureData.getNotHasObject().Count() > 0)
        {
            // The furniture icon asset is loaded only when there is something left to grant.
            SingletonMono<GS_AddressablesMng>.Instance.load("Icon_Furniture");
            _openFurniture();
        }
    }    
    private void _openFurniture()
    {
        var notHasFurnitureList = GameData.Instance.FurnitureData.getNotHasObject();
        // The int overload of Random.Range excludes its upper bound, so with 4 entries the index
        // is 0 to 3.
        int randIdx = UnityEngine.Random.Range(0, notHasFurnitureList.Count);
        var kv = notHasFurnitureList.ElementAt(randIdx);

        string defDesignId = GameData.Instance.FurnitureData.getDefaultDesignId(kv.Key);
        
        // If the entry's default design is already owned, the entry's own key is granted.
        // Otherwise the default design is granted in its place.
        if (GameData.Instance.FurnitureData.hasObject(defDesignId))
        {
            GameData.Instance.FurnitureData.setGetFlag(kv.Key);
            hitFurnitureIdList.Add(kv.Key);
        }
        else
        {
            GameData.Instance.FurnitureData.setGetFlag(defDesignId);
            hitFurnitureIdList.Add(defDesignId);
        }        
    }
    
    

    public void init(int treasureCount,string costumeId)
    {
        hitFurnitureIdList = new List<string>();
        CostumeId = costumeId;
        // A treasureCount of zero or less leaves the list empty. Each draw queries the not-owned
        // set again, and a draw adds nothing when that set is empty.
        for (int i = 0; i < treasureCount; ++i)
            _lotteryTreasure();
    }
}
