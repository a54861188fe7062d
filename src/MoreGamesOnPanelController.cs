/*
 * Init clones the prefab button under the content transform once per title, giving each the
 * title's image, its name and a click that opens its link.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The open more-games panel: one button per title, with its image, opening its link.
/// </summary>
public class MoreGamesOnPanelController : BaseMonoBehaviour
{
    [Header("MoreGamesOnPanelController")]
    [SerializeField] Button titleButtonPrefab;
    [SerializeField] Transform titlesContent;

    public void Init(List<TitleData> titlesData, Texture[] textures)
    {
        for (int i = 0; i < titlesData.Count; i++)
        {
            var titleData = titlesData[i];
            var titleButton = Instantiate(titleButtonPrefab, titlesContent);

            titleButton.gameObject.name = titleData.name;
            titleButton.gameObject.SetActive(true);
            // Textures pair with titles by index, so textures needs at least as many entries as
            // titlesData.
            titleButton.GetComponent<RawImage>().texture = textures[i];
            titleButton.GetComponentInChildren<Text>(true).text = titleData.name;
            // titleData is declared inside the loop, so each click opens its own title's link.
            titleButton.onClick.AddListener(() => { Application.OpenURL(titleData.linkURL); });
        }
    }
}
