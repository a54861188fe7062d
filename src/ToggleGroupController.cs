using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of option buttons with one chosen; the chosen option is marked by being the one that
/// can't be clicked.
/// </summary>
public class ToggleGroupController : BaseMonoBehaviour
{
    [Header("ToggleGroupController")]
    [SerializeField] List<Button> toggleButtons;

    /// <summary>
    /// OnClick gets the index of the option clicked.
    /// </summary>
    public void Init(Action<int> OnClick)
    {
        for (int i = 0; i < toggleButtons.Count; i++)
        {
            int index = i;
            toggleButtons[i].onClick.AddListener(() =>
            {
                Show(index);
                OnClick(index);
            });
        }
    }

    public void Show(int index)
    {
        for (int i = 0; i < toggleButtons.Count; i++)
        {
            toggleButtons[i].interactable = i != index;
        }
    }
}
