/*
 * Runs a gallery screen with four tabbed pages (illustrations, body costumes, head costumes,
 * furniture), and only one page is shown at a time. The expected order is init, then startScene,
 * then update every frame. Keyboard or pad input and clicks on named UI objects both reach
 * _changeTab. _changeTab hides the old page, refreshes the new-item badges, moves the tab
 * highlight and shows the new page. Page arrows and the decision button go to whichever page is
 * current.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PS_GalleryMng : SingletonMono<PS_GalleryMng> {
    [SerializeField]
    private PS_GalleryTabController tabController;

    [SerializeField]
    private PS_GalleryHeadCostumePage headPage;

    [SerializeField]
    private PS_GalleryBodyCostumePage bodyPage;

    [SerializeField]
    private PS_GalleryIllustPage illustPage;

    [SerializeField]
    private PS_GalleryFurniturePage furniturePage;

    [SerializeField]
    private PS_PageNum pageNum;

    [SerializeField]
    private PS_PageArrow pageArrow;

    [SerializeField]
    private ImageScroller[] scrollBgs;

    [SerializeField]
    private PS_BtnGuideController btnGuideController;

    /// <summary>
    /// When true, update no longer reads the cancel and tab-switch keys, but it still updates the
    /// current page every frame.
    /// </summary>
    public bool IsDisplayDetail
    { get; set; }

    private Gallery scene;

    /// <summary>
    /// Zero-based tab index. The tab controller and its icons take this value plus one, so ILLUST
    /// is tab 1 and FURNITURE is tab 4.
    /// </summary>
    private PS_GalleryMng.E_TAB currentTab;

    public enum E_TAB
    {
        ILLUST,
        BODY_COSTUME,
        HEAD_COSTUME,
        FURNITURE,
        /// <summary>
        /// MAX is a count, not a tab, and _changeTab wraps any value that reaches it back to
        /// ILLUST.
        /// </summary>
        MAX
    }

    /// <summary>
    /// Refreshes each tab's new badge from save data. It uses the same one-based numbers as
    /// currentTab + 1: illust 1, body 2, head 3, furniture 4.
    /// </summary>
    private void _checkNew()
    {
        bool flag = false;
        flag = Singleton<GameData>.Instance.IllustSaveData.hasNew();
        this.tabController.setActiveNew(1, flag);
        flag = Singleton<GameData>.Instance.CostumeData.hasNewBody();
        this.tabController.setActiveNew(2, flag);
        flag = Singleton<GameData>.Instance.CostumeData.hasNewHead();
        this.tabController.setActiveNew(3, flag);
        flag = Singleton<GameData>.Instance.FurnitureData.hasNew();
        this.tabController.setActiveNew(4, flag);
    }

    /// <summary>
    /// Must run before startScene. It resets to the illustration tab with no detail view open, and
    /// it initialises every page before the badges are read.
    /// </summary>
    public void init(Gallery scene)
    {
        this.scene = scene;
        this.IsDisplayDetail = false;
        this.currentTab = PS_GalleryMng.E_TAB.ILLUST;
        this.headPage.init();
        this.bodyPage.init();
        this.illustPage.init();
        this.furniturePage.init();
        this.btnGuideController.init();
        this._checkNew();
    }

    public void startScene()
    {
        this.setFooterIconActive(true);
        this.btnGuideController.IsPlayAnim = true;
        // The illustration page is shown directly because init always leaves currentTab at ILLUST.
        this.illustPage.show();
        this.tabController.changeTab((int)(this.currentTab + 1));
    }

    public void update()
    {
        this.btnGuideController.update();
        if (!this.IsDisplayDetail)
        {
            // The input type is taken from GS_Input.E_TYPE.NO1 and used for both shoulder-key
            // checks.
            GS_Input.E_TYPE e_TYPE = GameInput.getInputType(GS_Input.E_TYPE.NO1);
            // Cancel takes priority over L2 and R2 in the same frame, since the checks form one
            // else-if chain.
            if (GameInput.getCancelKey())
            {
                Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
                this.scene.backDataMenu();
            }
            else if (GameInput.getKeyDown(GS_Input.E_KEY.L2, e_TYPE))
            {
                // Stepping back from ILLUST gives -1, which _changeTab wraps to FURNITURE.
                this._changeTab(this.currentTab - 1);
            }
            else if (GameInput.getKeyDown(GS_Input.E_KEY.R2, e_TYPE))
            {
                this._changeTab(this.currentTab + 1);
            }
        }
        // Only the current tab's page is updated, whether or not a detail view is open.
        switch (this.currentTab)
        {
            case PS_GalleryMng.E_TAB.ILLUST:
                this.illustPage.update();
                break;
            case PS_GalleryMng.E_TAB.BODY_COSTUME:
                this.bodyPage.update();
                break;
            case PS_GalleryMng.E_TAB.HEAD_COSTUME:
                this.headPage.update();
                break;
            case PS_GalleryMng.E_TAB.FURNITURE:
                this.furniturePage.update();
                break;
        }
    }

    /// <summary>
    /// The manager owns one page-number widget and one arrow widget, and these public methods are
    /// how other code drives them.
    /// </summary>
    public void initPageNum(int startPage, int maxPage)
    {
        this.pageNum.init(startPage, maxPage);
    }

    public void setCurrentPage(int pageNum)
    {
        this.pageNum.setCurrentPage(pageNum);
    }

    public void playPageArrowR()
    {
        this.pageArrow.playArrowR();
    }

    public void playPageArrowL()
    {
        this.pageArrow.playArrowL();
    }

    /// <summary>
    /// Pauses or resumes every scrolling background together.
    /// </summary>
    public void setScrollBgPause(bool isPause)
    {
        for (int i = 0; i < this.scrollBgs.Length; i++)
        {
            this.scrollBgs[i].IsPause = isPause;
        }
    }

    public void setFooterIconActive(bool isActive)
    {
        this.btnGuideController.IsPlayAnim = isActive;
    }

    /// <summary>
    /// Plays the tab sound, wraps target into range, hides the old page and refreshes badges. It
    /// then moves the highlight and shows the new page. Choosing the tab that is already open still
    /// plays the sound and hides, then re-shows, that page.
    /// </summary>
    private void _changeTab(PS_GalleryMng.E_TAB target)
    {
        Singleton<GS_AudioMng>.Instance.playSE("SE_ChangeTab", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);

        // Example: FURNITURE + 1 equals MAX and becomes ILLUST, and ILLUST - 1 is below ILLUST and
        // becomes FURNITURE.
        if (target < PS_GalleryMng.E_TAB.ILLUST)
            target = PS_GalleryMng.E_TAB.FURNITURE;
        else if (PS_GalleryMng.E_TAB.MAX <= target)
            target = PS_GalleryMng.E_TAB.ILLUST;

        switch (currentTab)
        {
            case PS_GalleryMng.E_TAB.ILLUST:
                this.illustPage.hide();
                break;
            case PS_GalleryMng.E_TAB.BODY_COSTUME:
                this.bodyPage.hide();
                break;
            case PS_GalleryMng.E_TAB.HEAD_COSTUME:
                this.headPage.hide();
                break;
            case PS_GalleryMng.E_TAB.FURNITURE:
                this.furniturePage.hide();
                break;
        }
        // Badges are re-read after the old page's hide() and before currentTab changes and the new
        // page is shown.
        this._checkNew();
        this.currentTab = target;
        this.tabController.changeTab((int)(this.currentTab + 1));
        switch (this.currentTab)
        {
            case PS_GalleryMng.E_TAB.ILLUST:
                this.illustPage.show();
                break;
            case PS_GalleryMng.E_TAB.BODY_COSTUME:
                this.bodyPage.show();
                break;
            case PS_GalleryMng.E_TAB.HEAD_COSTUME:
                this.headPage.show();
                break;
            case PS_GalleryMng.E_TAB.FURNITURE:
                this.furniturePage.show();
                break;
        }
    }

    public void release()
    {
        this.illustPage.release();
        this.furniturePage.release();
    }

    /// <summary>
    /// Dispatches on the clicked object's name. Names that match none of the branches are ignored.
    /// </summary>
    public void onClick(GameObject go)
    {
        string name = go.name;
        if (name == "Tab_Illust")
        {
            this._changeTab(PS_GalleryMng.E_TAB.ILLUST);
        }
        else if (name == "Tab_CosBody")
        {
            this._changeTab(PS_GalleryMng.E_TAB.BODY_COSTUME);
        }
        else if (name == "Tab_CosHead")
        {
            this._changeTab(PS_GalleryMng.E_TAB.HEAD_COSTUME);
        }
        else if (name == "Tab_Furniture")
        {
            this._changeTab(PS_GalleryMng.E_TAB.FURNITURE);
        }
        else if (name == "Arrow_L" || name == "Arrow_R")
        {
            // Both arrows are forwarded to the current page along with the clicked object itself.
            switch (this.currentTab)
            {
                case PS_GalleryMng.E_TAB.ILLUST:
                    this.illustPage.onClick(go);
                    break;
                case PS_GalleryMng.E_TAB.BODY_COSTUME:
                    this.bodyPage.onClick(go);
                    break;
                case PS_GalleryMng.E_TAB.HEAD_COSTUME:
                    this.headPage.onClick(go);
                    break;
                case PS_GalleryMng.E_TAB.FURNITURE:
                    this.furniturePage.onClick(go);
                    break;
            }
        }
        else if (name == "Back")
        {
            Singleton<GS_AudioMng>.Instance.playSE("SE_Cancel", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
            this.scene.backDataMenu();
        }
        else if (name == "Decision")
        {
            // Decision is handled by the current page only.
            switch (this.currentTab)
            {
                case PS_GalleryMng.E_TAB.ILLUST:
                    this.illustPage.decision();
                    break;
                case PS_GalleryMng.E_TAB.BODY_COSTUME:
                    this.bodyPage.decision();
                    break;
                case PS_GalleryMng.E_TAB.HEAD_COSTUME:
                    this.headPage.decision();
                    break;
                case PS_GalleryMng.E_TAB.FURNITURE:
                    this.furniturePage.decision();
                    break;
            }
        }
        else if (name == "Btn_L2")
        {
            // The on-screen L2 and R2 buttons step through tabs with the same wraparound as the
            // shoulder keys.
            this._changeTab(this.currentTab - 1);
        }
        else if (name == "Btn_R2")
        {
            this._changeTab(this.currentTab + 1);
        }
    }

    /// <summary>
    /// Hovering any object plays the cursor sound, and the pointer data is not used.
    /// </summary>
    public void onEnter(GameObject go, PointerEventData pointer)
    {
        Singleton<GS_AudioMng>.Instance.playSE("SE_Cursor", GS_AudioMng.E_SE_PLAY_TYPE.LARGE, true);
    }
}
