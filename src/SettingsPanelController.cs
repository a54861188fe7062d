/*
 * Settings panel bound to Config.settingsData. Show sets each toggle group from the stored input,
 * music, sfx and camera modes and from the current quality level. Each toggle click writes the
 * chosen index back, and the music and sfx groups also mute or unmute audio. Hide then runs an
 * optional callback supplied through the Init overload that takes an Action.
 */
using System;

using UnityEngine;
using UnityEngine.UI;


public class SettingsPanelController : BaseMonoBehaviour
{
	[Header("SettingsScreenController")]
    [SerializeField]
    private ToggleGroupController inputToggleGroupController;

	[SerializeField]
	private ToggleGroupController musicToggleGroupController;

	[SerializeField]
	private ToggleGroupController sfxsToggleGroupController;

	[SerializeField]
	private ToggleGroupController gameViewToggleGroupController;

	[SerializeField]
	private ToggleGroupController qualityToggleGroupController;

    [SerializeField]
    private Button returnButton;

	private Action OnHide;

	public override void Init()
	{
		base.Init();
		inputToggleGroupController.Init((int index) => { OnInputToggleGroupClickEvent(index); });
		musicToggleGroupController.Init((int index) => { OnMusicToggleGroupClickEvent(index); });
		sfxsToggleGroupController.Init((int index) => { OnSFXsToggleGroupClickEvent(index); });
		gameViewToggleGroupController.Init((int index) => { OnGameViewToggleGroupClickEvent(index); });
		qualityToggleGroupController.Init((int index) => { OnQualityToggleGroupController(index); });

        returnButton.onClick.AddListener(Hide);
	}

	/// <summary>
	/// This overload is separate from the parameterless Init that binds the toggles, so calling
	/// only this one leaves the toggles and the return button unbound.
	/// </summary>
	public void Init(Action OnHide)
	{
		this.OnHide = OnHide;
	}

	public override void Show()
	{
		base.Show();

		// Toggle indices map to enum values by cast, so the toggle order must match each enum's
		// declaration order.
		inputToggleGroupController.Show((int) Config.settingsData.inputMode);
		musicToggleGroupController.Show((int) Config.settingsData.musicMode);
		sfxsToggleGroupController.Show((int) Config.settingsData.sfxsMode);
		gameViewToggleGroupController.Show((int) Config.settingsData.cameraMode);
		// Uses Unity's quality level index directly, so the toggle order must follow the
		// configured quality levels.
		qualityToggleGroupController.Show(QualitySettings.GetQualityLevel());
	}

	public override void Hide()
	{
		base.Hide();

		if (OnHide != null)
		{
			OnHide();
		}
	}

	public void OnInputToggleGroupClickEvent(int index)
	{
		// The index is cast without a range check, so any integer is stored as an InputMode.
		Config.settingsData.inputMode = (InputMode) index;
	}

	public void OnMusicToggleGroupClickEvent(int index)
	{
		Config.settingsData.musicMode = (AudioMode) index;

		// Only Off and On change audio; any other AudioMode value is stored without muting or
		// unmuting.
		if (Config.settingsData.musicMode == AudioMode.Off)
		{
			Singleton<AudioSystem>.Instance.MuteMusic();
		}

		if (Config.settingsData.musicMode == AudioMode.On)
		{
			Singleton<AudioSystem>.Instance.UnMuteMusic();
		}
	}

	public void OnSFXsToggleGroupClickEvent(int index)
	{
		Config.settingsData.sfxsMode = (AudioMode) index;

		if (Config.settingsData.sfxsMode == AudioMode.Off)
		{
			Singleton<AudioSystem>.Instance.MuteSFXs();
		}

		if (Config.settingsData.sfxsMode == AudioMode.On)
		{
			Singleton<AudioSystem>.Instance.UnMuteSFXs();
		}
	}

	public void OnGameViewToggleGroupClickEvent(int index)
	{
		Config.settingsData.cameraMode = (CameraMode) index;
	}

	public void OnQualityToggleGroupController(int value)
	{
		// Applied immediately through Unity and not stored in settingsData.
		QualitySettings.SetQualityLevel(value);
	}
}
