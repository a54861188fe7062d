/*
 * Panel offering a rewarded video. The return button is bound once in Init and hides the panel,
 * while Show rebinds the video button so the latest completion callback runs.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

public class FreeCoinsPanelController : BaseMonoBehaviour
{
	[SerializeField]
	private Button rewardedVideoButton;

	[SerializeField]
	private Button offerwallButton;

	[SerializeField]
	private Button returnButton;

	public override void Init()
	{
		base.Init();
		returnButton.onClick.AddListener(Hide);
	}

	public void Show(Action OnRewardedVideoCompleted, Action OnOfferwallClosed)
	{
		base.Show();
        
        // Clearing first stops callbacks from earlier Show calls from piling up on the same
        // button.
        rewardedVideoButton.onClick.RemoveAllListeners();
        offerwallButton.onClick.RemoveAllListeners();

        rewardedVideoButton.onClick.AddListener(() => {
			Singleton<AdSystem>.Instance.ShowRewardedVideo(OnRewardedVideoCompleted, null);

			Hide();
		});
	}
}
