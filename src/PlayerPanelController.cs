/*
 * Shows a user's display name and loads their avatar from a URL in a coroutine. It redraws the
 * coin total every frame from a Currency held by reference, and the buy coins button raises a
 * static event.
 */
using System;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

public class PlayerPanelController : BaseMonoBehaviour
{
	[SerializeField]
	private RawImage avatarImage;

	[SerializeField]
	private Text displayNameText;

	[SerializeField]
	private Button buyCoinsButton;

	[SerializeField]
	private Text coinsText;

	private Currency coins;

	public static event BuyCoinsButtonClickEventHandler BuyCoinsButtonClickEvent = () => {};

	private void Update()
	{
		// Nothing is drawn until Show supplies coins.
		if (coins != null)
		{
			ShowCoins();
		}
	}

	public override void Init()
	{
		buyCoinsButton.onClick.AddListener(() => {
			BuyCoinsButtonClickEvent();
		});
	}

	public void Show(User user, Currency coins)
	{
		ShowUser(user);

		// Keeping the reference lets Update show later changes made to the same Currency object.
		this.coins = coins;
	}

	private void ShowUser(User user)
	{
		displayNameText.text = user.DisplayName;

		if (!String.IsNullOrEmpty(user.avatarURL))
		{
			StartCoroutine(AvatarImageRoutine(user.avatarURL));
		}
	}

	private IEnumerator AvatarImageRoutine(string avatarURL)
	{
		WWW www = new WWW(avatarURL);
		
		yield return www;

		// When the download fails, the previous avatar texture stays; the request is disposed
		// either way.
		if (www.error == null) this.avatarImage.texture = www.texture;
		www.Dispose();
	}

	private void ShowCoins()
	{
		coinsText.text = String.Format("{0:n0}", this.coins.value);
	}

	public delegate void BuyCoinsButtonClickEventHandler();
}
