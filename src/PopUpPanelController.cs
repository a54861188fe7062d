/*
 * A pop-up panel driven by PopUpData. Show stores the data and fills the title and body for the
 * Info type. Hide, which Init also wires to the exit button, calls the data's onHide callback and
 * then deactivates the object. Init must run before Show so that the exit button is hooked up.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PopUpData
{
    public PopUpType type;

    public string title;

    public string body;

    public Action onHide;

    public PopUpData(PopUpType type, string title, string body)
    {
        this.type = type;
        this.title = title;
        this.body = body;
    }

    /// <summary>
    /// Calls the three-argument constructor first, then adds the callback; the shorter constructor
    /// leaves onHide null.
    /// </summary>
    public PopUpData(PopUpType type, string title, string body, Action onHide) : this(type, title, body)
    {
        this.onHide = onHide;
    }
}

public class PopUpPanelController : BaseMonoBehaviour
{
    #region Inspector Variables

    [SerializeField] Text titleText;

    [SerializeField] Text bodyText;

    [SerializeField] Button exitButton;

    #endregion

    #region Member Variables

    PopUpData popUpData;

    #endregion

    #region Methods

    public override void Init()
    {
        base.Init();

        exitButton.onClick.AddListener(Hide);
    }
    
    public void Show(PopUpData popUpData)
    {
        base.Show();

        this.popUpData = popUpData;

        // Only Info fills the texts, so other types keep whatever title and body text were shown
        // before.
        switch (popUpData.type)
        {
            case PopUpType.Info:
                InitInfoPopUp();

                break;
        }
    }

    public override void Hide()
    {
        base.Hide();

        // Hide reads popUpData, so Show must have run before it.
        if (popUpData.onHide != null) popUpData.onHide();

        gameObject.SetActive(false);
    }

    #endregion

    #region Helper Methods

    void InitInfoPopUp()
    {
        titleText.text = popUpData.title;
        bodyText.text = popUpData.body;
    }

    #endregion
}
