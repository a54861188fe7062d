/*
 * Loads every title's image, then fills the on-panel once all downloads are done. Init with a list
 * starts one download coroutine per title. Each download stores its texture at its index and
 * increments initCount, and the last one to finish passes the titles and textures to onPanel.Init
 * and sets isReady. Show waits for isReady before showing the on-panel, so it can be called before
 * loading ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MoreGamesPanelController : BaseMonoBehaviour
{
    #region Inspector Variables

    [SerializeField] MoreGamesOnPanelController onPanel;

    #endregion

    #region Member Variables

    List<TitleData> titlesData;

    Texture[] imageTextures;

    int initCount;

    bool isReady;

    #endregion

    #region Methods

    public override void Init()
    {
        onPanel.Init();
    }

    public void Init(List<TitleData> titlesData)
    {
        imageTextures = new Texture[titlesData.Count];
        this.titlesData = titlesData;
        // Reset so the completion count only counts downloads started by this call.
        initCount = 0;

        InitMoreGamesOnPanel();
    }

    public override void Show()
    {
        // Activates itself only if it is not already active in the hierarchy, then starts a new
        // wait-and-show routine each time.
        if (!gameObject.activeInHierarchy) base.Show();

        StartCoroutine(ShowOnPanelRoutine());
    }

    public override void Hide()
    {
        base.Hide();
        
        onPanel.Hide();

        StopCoroutine(ShowOnPanelRoutine());
    }

    //--------------------------------------------<Button Listener>---------------------------------------//

    public void OnOffPanelClick()
    {
        onPanel.Show();
    }

    //------------------------------------------------------------------------------------------------------//

    IEnumerator ShowOnPanelRoutine()
    {
        while (!isReady) yield return new WaitForSeconds(0.1f);
        onPanel.Show();
    }

    void InitMoreGamesOnPanel()
    {
        for (int i = 0; i < titlesData.Count; i++)
        {
            StartCoroutine(InitMoreGamesOnPanelButtonRoutine(i, titlesData[i].imageURL));
        }
    }

    IEnumerator InitMoreGamesOnPanelButtonRoutine(int index, string imageURL)
    {
        var www = new WWW(imageURL);

        yield return www;

        imageTextures[index] = www.texture;
        www.Dispose();
        initCount++;

        // Only the download that brings the count up to the title total runs this; with 4 titles,
        // that is the fourth to complete.
        if (initCount == titlesData.Count)
        {
            onPanel.Init(titlesData, imageTextures);
            isReady = true;
        }
    }

    #endregion
}
