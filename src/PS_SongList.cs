/*
 * Drives a looping song menu. addItem creates one entry per song under listParent, and scrolling
 * rotates the children so the child at position centerIdx is the highlighted one. currentIdx is
 * the selected entry in items, and currentPlayId is the playing MusicId, or -1 when no song is
 * playing. init must run before addItem, and setupInitPos must run after all items are added.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class PS_SongList : MonoBehaviour
{
    [SerializeField]
    private GameObject prefMenuItem;
    [SerializeField]
    private Transform listParent;
    [SerializeField]
    private int centerIdx;

    private List<PS_SongListItem> items;
    private int currentIdx;
    private int currentPlayId;

    public void init()
    {
        items = new List<PS_SongListItem>();
        currentIdx = 0;
        // -1 means nothing has played yet; play, stop and the lookups test for a negative value.
        currentPlayId = -1;
    }

    public void addItem(MusicPlayerModel.MusicData data, int charaId, bool isLock, Music music )
    {
        var obj = Instantiate(prefMenuItem);
        obj.transform.SetParent(listParent, false);
        var item = obj.GetComponent<PS_SongListItem>();
        item.init(data, charaId, isLock, music);
        item.name = prefMenuItem.name;
        items.Add(item);
    }

    public void updateCost( int cost )
    {
        for (int i = 0; i < items.Count; i++)
        {
            items[i].setConst(cost);
        }
    }

    public void setupInitPos()
    {
        var max = items.Count - 1;

        // Moves the last child to the front centerIdx times, which puts the first item at position
        // centerIdx. For example, with 10 items and centerIdx 3, items 7, 8 and 9 sit above item
        // 0.
        for (int i = 0; i < centerIdx; i++)
        {
            listParent.GetChild(max).SetSiblingIndex(0);
        }

        var centerItem = listParent.GetChild(centerIdx).GetComponent<PS_SongListItem>();
        centerItem.select();
    }

    public void moveList(bool isDown)
    {
        // Moving down steps currentIdx back and rotates the last child to the top; moving up steps
        // it forward and sends the first child to the bottom. The index wraps at both ends, so
        // going down from 0 lands on items.Count - 1.
        currentIdx += isDown ? -1 : 1;

        var max = items.Count - 1;
        var isUnderRange = currentIdx < 0;
        var isOverRenge = currentIdx > max;

        if (isUnderRange)
        {
            currentIdx = max;
        }
        else if (isOverRenge)
        {
            currentIdx = 0;
        }

        // The old item is deselected before the rotation, while it still sits at centerIdx.
        var currentCenter = listParent.GetChild(centerIdx).GetComponent<PS_SongListItem>();
        currentCenter.deselect();

        if (isDown)
        {
            listParent.GetChild(max).SetSiblingIndex(0);
        }
        else
        {
            listParent.GetChild(0).SetSiblingIndex(max);
        }

        var selectItem = listParent.GetChild(centerIdx).GetComponent<PS_SongListItem>();
        selectItem.select();
    }

    public int getCurrentSelectId()
    {
        return items[currentIdx].MusicId;
    }

    public int getCurrentPlayId()
    {
        if (currentPlayId < 0)
        {
            return -1;
        }

        // Looks up by MusicId, as currentPlayId stores an id.
        var item = items.Where(x => x.MusicId == currentPlayId).FirstOrDefault();

        return item.MusicId;
    }

    public PS_SongListItem getCurrentSelect()
    {
        return items[currentIdx];
    }

    public PS_SongListItem getCurrentPlay()
    {
        return items.Where(x => x.MusicId == currentPlayId).FirstOrDefault();
    }

    /// <summary>
    /// Stops the item that was playing and starts the chosen one. It also resets the status icon
    /// and vocal switch of every other unlocked item to the new music type. Locked items are left
    /// as they are.
    /// </summary>
    public void play(int id, MusicPlayerModel.E_MUSIC_TYPE musicType)
    {
        if (currentPlayId >= 0)
        {
            var prev = items.Where(x => x.MusicId == currentPlayId).FirstOrDefault();
            prev.stop();
        }

        for (int i = 0; i < items.Count; i++)
        {
            var item = items[i];
            if (item.MusicId == id)
            {
                item.play(musicType);
            }
            else
            {
                if (!item.IsLock)
                {
                    item.setStatusIcon(PS_SongStatusIcon.E_STATUS.NONE);
                    item.setVocalState(musicType);
                }
            }
        }

        currentPlayId = id;

        Debug.Log("Play ID : "+id);
    }

    public void stop()
    {
        if (currentPlayId < 0)
        {
            return;
        }

        var prev = items.Where(x => x.MusicId == currentPlayId).FirstOrDefault();
        prev.stop();
    }

    public void pause()
    {
        items[currentIdx].pause();
    }

    public void unpause()
    {
        items[currentIdx].unpause();
    }
}
