/*
 * Keeps a keyed registry of sprite arrays and sprite atlases and looks sprites up by key and name.
 * init() must run first, because it creates the dictionary every other method uses. Each entry
 * records a load type: unload skips SYS entries unless forced. Otherwise it removes the entry and
 * releases the key through GS_AddressablesMng.
 */
using UnityEngine;
using System.Collections.Generic;

public class GX_Sprite : Singleton<GX_Sprite>
{
    public enum E_LOAD_TYPE
    {
        SYS,
        GAME,
    }

    public enum E_SP_TYPE
    {
        SPRITE,
        ATLAS,
    }

    class SpriteInfo
    {
        public Sprite[] sp;
        public UnityEngine.U2D.SpriteAtlas atlas;
        public E_LOAD_TYPE eLoadType;
        public E_SP_TYPE eSpType;
    }

    private Dictionary<string, SpriteInfo> dicSprite;

    void _receiveSprite(string sKey, Object[] obj)
    {
        dicSprite[sKey].sp = obj as Sprite[];
    }

    void _receiveAtlas(string sKey, Object obj)
    {
        dicSprite[sKey].atlas = obj as UnityEngine.U2D.SpriteAtlas;
    }

    public void init()
    {
        dicSprite = new Dictionary<string, SpriteInfo>();
    }

    public void remove()
    {
    }

    public void add(string sKey, Sprite sp, E_LOAD_TYPE eLoadType = E_LOAD_TYPE.GAME)
    {
        add(sKey, new Sprite[] { sp }, eLoadType);
    }
    
    /// <summary>
    /// A new key gets the default SPRITE type. An existing key only has its sprites replaced and
    /// keeps its load type and sprite type, so an atlas entry stays ATLAS.
    /// </summary>
    public void add(string sKey, Sprite[] sp, E_LOAD_TYPE eLoadType = E_LOAD_TYPE.GAME)
    {
        if (!dicSprite.ContainsKey(sKey))
        {
            SpriteInfo cSpInfo = new SpriteInfo();
            cSpInfo.sp = sp;
            cSpInfo.eLoadType = eLoadType;
            dicSprite.Add(sKey, cSpInfo);
        }
        else
        {
            dicSprite[sKey].sp = sp;
        }
    }

    /// <summary>
    /// For an existing key, only the atlas is replaced and the type is unchanged, so a key first
    /// added as sprites still searches its sprite array.
    /// </summary>
    public void add(string sKey, UnityEngine.U2D.SpriteAtlas atlas, E_LOAD_TYPE eLoadType = E_LOAD_TYPE.GAME)
    {
        if (!dicSprite.ContainsKey(sKey))
        {
            SpriteInfo cSpInfo = new SpriteInfo();
            cSpInfo.atlas = atlas;
            cSpInfo.eLoadType = eLoadType;
            cSpInfo.eSpType = E_SP_TYPE.ATLAS;
            dicSprite.Add(sKey, cSpInfo);
        }
        else
        {
            dicSprite[sKey].atlas = atlas;
        }
    }

    /// <summary>
    /// Does nothing for a known key. Otherwise it loads through GS_AddressablesMng and reads the
    /// result straight away; a result that is not a SpriteAtlas is stored as null.
    /// </summary>
    public void loadAtlas(string sKey, E_LOAD_TYPE eLoadType = E_LOAD_TYPE.GAME)
    {
        if (dicSprite.ContainsKey(sKey))
        {
            return;
        }
        SpriteInfo cSpInfo = new SpriteInfo();

        SingletonMono<GS_AddressablesMng>.Instance.load(sKey);
        cSpInfo.atlas = SingletonMono<GS_AddressablesMng>.Instance.getData(sKey) as UnityEngine.U2D.SpriteAtlas;
        
        cSpInfo.eLoadType = eLoadType;
        cSpInfo.eSpType = E_SP_TYPE.ATLAS;
        dicSprite.Add(sKey, cSpInfo);
    }

    public Object[] getSprites(string sKey)
    {
        if (!dicSprite.ContainsKey(sKey)
            || null == dicSprite[sKey])
        {
            return null;
        }

        Sprite[] sp = dicSprite[sKey].sp;

        return sp;
    }

    public Sprite getSprite(string sKey, string sSpName = "")
    {
        if (!dicSprite.ContainsKey(sKey) ||
            ((E_SP_TYPE.SPRITE == dicSprite[sKey].eSpType && null == dicSprite[sKey].sp)) ||
            (E_SP_TYPE.ATLAS == dicSprite[sKey].eSpType && null == dicSprite[sKey].atlas))
        {
            return null;
        }
        // An empty name means the sprite is named like the key.
        string _sSpName = ("" == sSpName) ? sKey : sSpName;

        if(E_SP_TYPE.SPRITE == dicSprite[sKey].eSpType)
        {
            // Uses an exact, case-sensitive name match and returns null when no sprite matches.
            return System.Array.Find(dicSprite[sKey].sp, (sprite) => { return sprite.name.Equals(_sSpName); });
        }
        else
        {
            return dicSprite[sKey].atlas.GetSprite(_sSpName);
        }
    }

    public bool isLoadSprite(string sKey)
    {
        // Checks only the sprite array, so atlas-only entries report false.
        if(!dicSprite.ContainsKey(sKey) ||
            null == dicSprite[sKey].sp)
        {
            return false;
        }
        return true;
    }

    public void unload(string sKey, bool bForcing = false)
    {
        if (!dicSprite.ContainsKey(sKey))
        {
            return;
        }
        if (!bForcing && E_LOAD_TYPE.SYS == dicSprite[sKey].eLoadType)
        {
            return;
        }
        dicSprite[sKey] = null;
        dicSprite.Remove(sKey);
        SingletonMono<GS_AddressablesMng>.Instance.release(sKey);
    }

    public static Sprite getSprite(UnityEngine.U2D.SpriteAtlas atlas, string sName)
    {
        // Null-safe atlas lookup that does not use the registry.
        if (null == atlas) { return null; }
        return atlas.GetSprite(sName);
    }
}
