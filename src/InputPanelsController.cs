/*
 * Manages the in-race input overlay, which is a joystick panel or a tilt panel plus a shared pause
 * button. Init must run once before Show or Hide, because it initialises both child panels, wires
 * the pause button and hides it. Show(InputMode) turns on the pause button and only the panel for
 * that mode. Hide always turns off both panels, whatever mode was shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputPanelsController : BaseMonoBehaviour
{ 
    public delegate void PauseButtonClickEventHandler();
    public static event PauseButtonClickEventHandler PauseButtonClickEvent =
        () => { };

    [SerializeField] JoystickInputPanelController joystickInputPanelController;
    [SerializeField] TiltInputPanelController tiltInputPanelController;
    [SerializeField] Button pauseButton;

    public override void Init()
    {
        joystickInputPanelController.Init();
        tiltInputPanelController.Init();
        InitPauseButton();
    }

    public void Show(InputMode inputMode)
    {
        base.Show();
		ShowPauseButton();
		// A mode other than Joystick or Tilt still shows the pause button but neither input panel.
		switch (inputMode)
        {
            case InputMode.Joystick:
                joystickInputPanelController.Show();
                break;
            case InputMode.Tilt:
                tiltInputPanelController.Show();
                break;
            default:
                break;
        }
    }

    public override void Hide()
    {
        base.Hide();
        joystickInputPanelController.Hide();
        tiltInputPanelController.Hide();
        HidePauseButton();
    }

	public void ShowPauseButton()
	{
		pauseButton.gameObject.SetActive(true);
	}

	public void HidePauseButton()
	{
		pauseButton.gameObject.SetActive(false);
	}

	void InitPauseButton()
	{
		// Pause clicks are sent out as a static event, so whoever handles pausing subscribes there
		// rather than holding this controller.
		pauseButton.onClick.AddListener(() =>
		{
			PauseButtonClickEvent.Invoke();
		});

		// The pause button starts hidden and only appears when Show is called.
		HidePauseButton();
	}
}
