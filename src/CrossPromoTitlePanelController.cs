/*
 * Displays one promoted title. Show fills the image and text and binds both try-it buttons to
 * OpenTitleURL, which opens the title's link and then calls the optional callback passed to
 * Init(Action).
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CrossPromoTitlePanelController : BaseMonoBehaviour
{
    #region Inspector Variables

    [SerializeField] Text titleText;

    [SerializeField] RawImage titleImage;

    [SerializeField] Button tryItButton;

    [SerializeField] Button tryItButtonForImage;

    #endregion

    #region Member Variables

    TitleData titleData;

    Action OnClick;

    #endregion

    #region Methods

    public void Init(Action OnClick)
    {
        Init();
        this.OnClick = OnClick;
    }

    public void Show(TitleData titleData, Texture texture)
    {
        Show();

        this.titleData = titleData;
        titleText.text = titleData.name;
        titleText.gameObject.SetActive(false);
        titleImage.texture = texture;

        // Removing before adding keeps a single listener on each button when Show runs again, as
        // it does on every carousel step.
        tryItButton.onClick.RemoveListener(OpenTitleURL);
        tryItButtonForImage.onClick.RemoveListener(OpenTitleURL);

        tryItButton.onClick.AddListener(OpenTitleURL);
        tryItButtonForImage.onClick.AddListener(OpenTitleURL);
    }

    public void OpenTitleURL()
    {
        Application.OpenURL(titleData.linkURL);
        if (OnClick != null) OnClick();
    }

    #endregion
}
