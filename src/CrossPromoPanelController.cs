/*
 * Shows a cross-promotion carousel of titles. Init with data starts one download coroutine per
 * title, and each writes its texture into titleTextures at that title's index. Show checks the
 * session and play thresholds and the prompt cap, then waits until every texture has arrived,
 * picks a random title and shows it with the navigation buttons. Left and right cycle through the
 * titles with wraparound, and return hides the child panel and the buttons. The parameterless Init
 * must run first to wire the buttons, and Init with data must run before Show, which reads
 * crossPromoPanelData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class CrossPromoPanelData
{
    public int initialSession;

    public int initialPlay;

    public int maxSessionPrompts;

    public List<TitleData> titlesData = new List<TitleData>();
}

public class CrossPromoPanelController : BaseMonoBehaviour
{
    #region Inspector Variables

    [SerializeField] CrossPromoTitlePanelController crossPromoTitlePanelController;

    [SerializeField] Button leftButton;
    [SerializeField] Button rightButton;
    [SerializeField] Button returnButton;

    #endregion

    #region Member Variables

    Texture[] titleTextures;

    CrossPromoPanelData crossPromoPanelData;

    int currentCrossPromoTitleIndex;

    int totalPrompts;

    #endregion

    #region Methods

    public override void Init()
    {
        crossPromoTitlePanelController.Init();

        InitNavigationButtons();
    }

    public void Init(CrossPromoPanelData crossPromoPanelData)
    {
        this.crossPromoPanelData = crossPromoPanelData;
        // The array matches the title list in size, so each download fills the slot of its own
        // title.
        titleTextures = new Texture[crossPromoPanelData.titlesData.Count];

        crossPromoPanelData.titlesData.ForEach(data =>
        {
            StartCoroutine(TitleTextureInitRoutine(data));
        });
    }

    public void Show(AnalyticsData analyticsData, Session session)
    {
        if (!ShouldShow(analyticsData, session.totalPlays)) return;

        // The count goes up before the title check, so a prompt is used up even when the title
        // list is empty.
        totalPrompts++;

        if (crossPromoPanelData.titlesData.Any()) StartCoroutine(ShowCrossPromoTitlePanelRoutine());
    }

    public override void Hide()
    {
        crossPromoTitlePanelController.Hide();

        HideNavigationButtons();
    }

    public void OnLeftButtonClick()
    {
        // Wraps backward: with 3 titles, going left from index 0 jumps to index 2.
        currentCrossPromoTitleIndex = currentCrossPromoTitleIndex < 1
            ? crossPromoPanelData.titlesData.Count - 1
            : currentCrossPromoTitleIndex - 1;

        ShowCrossPromoTitlePanelController();
    }

    public void OnRightButtonClick()
    {
        // Wraps forward: with 3 titles, going right from index 2 returns to index 0.
        currentCrossPromoTitleIndex = currentCrossPromoTitleIndex < crossPromoPanelData.titlesData.Count - 1
            ? currentCrossPromoTitleIndex + 1
            : 0;

        ShowCrossPromoTitlePanelController();
    }

    /// <summary>
    /// Polls every tenth of a second until no texture slot is null, so the panel only appears once
    /// all downloads have finished.
    /// </summary>
    public IEnumerator ShowCrossPromoTitlePanelRoutine()
    {
        while (titleTextures.Any(texture => texture == null)) yield return new WaitForSeconds(0.1f);

        SetInitialTitleIndex();

        ShowCrossPromoTitlePanelController();

        ShowNavigationButtons();
    }

    public void ShowCrossPromoTitlePanelController()
    {
        var texture = titleTextures[currentCrossPromoTitleIndex];
        crossPromoTitlePanelController.Show(crossPromoPanelData.titlesData[currentCrossPromoTitleIndex], texture);
    }

    void InitNavigationButtons()
    {
        leftButton.onClick.AddListener(OnLeftButtonClick);
        rightButton.onClick.AddListener(OnRightButtonClick);
        returnButton.onClick.AddListener(Hide);

        HideNavigationButtons();
    }

    void ShowNavigationButtons()
    {
        // The arrows only show when there is more than one title to cycle through.
        leftButton.gameObject.SetActive(crossPromoPanelData.titlesData.Count > 1);
        rightButton.gameObject.SetActive(crossPromoPanelData.titlesData.Count > 1);
        returnButton.gameObject.SetActive(true);
    }

    void HideNavigationButtons()
    {
        leftButton.gameObject.SetActive(false);
        rightButton.gameObject.SetActive(false);
        returnButton.gameObject.SetActive(false);
    }

    void SetInitialTitleIndex()
    {
        // The integer Range excludes its upper bound, so the result is a valid index from 0 to
        // Count-1.
        currentCrossPromoTitleIndex = UnityEngine.Random.Range(0, crossPromoPanelData.titlesData.Count());
    }

    IEnumerator TitleTextureInitRoutine(TitleData titleData)
    {
        var www = new WWW(titleData.imageURL);

        yield return www;

        // Downloads can finish in any order, so the title's list position decides which slot gets
        // the texture.
        titleTextures[crossPromoPanelData.titlesData.IndexOf(titleData)] = www.texture;
        www.Dispose();
    }

    bool ShouldShow(AnalyticsData analyticsDataa, int sessionTotalPlays)
    {
        if (IsPlayToShow(analyticsDataa, sessionTotalPlays) && IsNotMaxPrompts()) return true;

        return false;
    }

    bool IsPlayToShow(AnalyticsData analyticsData, int sessionTotalPlays)
    {
        // Either threshold is enough: with initialSession 3 and initialPlay 5, it shows from the
        // third total session, or earlier once this session reaches five plays.
        if (analyticsData.totalSessions >= crossPromoPanelData.initialSession || sessionTotalPlays >= crossPromoPanelData.initialPlay) return true;

        return false;
    }

    bool IsNotMaxPrompts()
    {
        // A maxSessionPrompts of 0 means no cap. Otherwise a cap of 2 allows a prompt while
        // totalPrompts is 0 or 1.
        return totalPrompts < crossPromoPanelData.maxSessionPrompts || crossPromoPanelData.maxSessionPrompts == 0;
    }

    #endregion
}
