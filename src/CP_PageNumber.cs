/*
 * Shows page dots and left/right arrows for a CP_ScrollRect_stick. setup clones one dot per page
 * under the child named Dot. setPage lights the new dot's On child, turns the old one off, and
 * enables an arrow only when a page lies that way. Arrow clicks ask the scroll view to move, and
 * its gotoPage calls setPage back, so the dots follow the scroll.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CP_PageNumber : MonoBehaviour
{
    [SerializeField]
    private Image btnL;
    [SerializeField]
    private Image btnR;
    [SerializeField]
    private GameObject goDot;
    [SerializeField]
    private CP_ScrollRect_stick scroll;

    private int nPage;
    private int nPageMax;
    private List<GameObject> listDot;
    void Awake()
    {
        listDot = new List<GameObject>();
    }
    public void setup(int nPageMax)
    {
        this.nPageMax = nPageMax;

        for (int i = 0; i < nPageMax; i++)
        {
            GameObject goTemp = Instantiate(goDot, transform.Find("Dot"));
            goTemp.name = i.ToString();

            goTemp.transform.Find("On").gameObject.SetActive(false);
            goTemp.transform.Find("Off").gameObject.SetActive(true);

            listDot.Add(goTemp);
        }
        setPage(0);
    }
    public void setPage(int nPage)
    {
        btnL.enabled = 0 < nPage;
        btnR.enabled = nPage < nPageMax - 1;

        // Uses the stored page, zero at first, so setup must run before the first setPage.
        listDot[this.nPage].transform.Find("On").gameObject.SetActive(false);
        listDot[this.nPage].transform.Find("Off").gameObject.SetActive(true);

        this.nPage = nPage;

        listDot[this.nPage].transform.Find("On").gameObject.SetActive(true);
        listDot[this.nPage].transform.Find("Off").gameObject.SetActive(false);
    }

    public void onClick(GameObject go)
    {
        string sKey = go.name;

        switch (sKey)
        {
        case "L":
            if (0 >= scroll.PAGE_H)
                return;

            scroll.gotoPage(scroll.PAGE_H - 1, scroll.PAGE_V);
            break;
        case "R":
            if (nPageMax - 1 <= scroll.PAGE_H)
                return;

            scroll.gotoPage(scroll.PAGE_H + 1, scroll.PAGE_V);
            break;
        }
    }
}
