/*
 * Adds a click listener to the Button on this GameObject that plays a DOTween scale shake, using
 * the inspector's duration and strength, on each press.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BounceOnClickBehaviour : MonoBehaviour
{
    #region Member Variables

    Button button;

    [SerializeField] float animationTime = .3f;

    [SerializeField] float animationStrength = 1f;

    #endregion

    #region Methods

    void Awake()
    {
        button = GetComponent<Button>();

        button.onClick.AddListener(() =>
        {
            transform.DOShakeScale(animationTime, animationStrength);
        });
    }

    #endregion
}
