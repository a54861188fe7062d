/*
 * Copies the on-screen driving buttons into the shared InputSystem singleton every frame. Steering
 * is built from the left and right buttons. Show and Hide pass through to the panel and then to
 * each button.
 */
using UnityEngine;

public class JoystickInputPanelController : BaseMonoBehaviour
{
    [Header ("JoystickPanelController")]
    public ButtonController boostButtonController;
    public ButtonController leftButtonController;
    public ButtonController rightButtonController;
    public ButtonController gasButtonController;
    public ButtonController brakeButtonController;

    void Update ()
    {
        SetInput ();
    }

    public override void Show ()
    {
        // Calling Show on a panel that is already visible does nothing, so the buttons are not
        // shown a second time.
        if (gameObject.activeInHierarchy)
        {
            return;
        }
        
        base.Show ();

        boostButtonController.Show ();

        leftButtonController.Show ();

        rightButtonController.Show ();

        gasButtonController.Show ();

        brakeButtonController.Show ();
    }

    public override void Hide ()
    {
        base.Hide ();

        boostButtonController.Hide ();

        leftButtonController.Hide ();

        rightButtonController.Hide ();

        gasButtonController.Hide ();

        brakeButtonController.Hide ();

        // Pushes the buttons' values again right after hiding, so the input system gets their
        // state without waiting for another Update.
        SetInput ();
    }

    void SetInput ()
    {
        InputSystem.Instance.gas = gasButtonController.inputValue;
        InputSystem.Instance.brake = brakeButtonController.inputValue;
        // Right counts positive and left negative. Left 1 with right 0 gives -1, and both pressed
        // together cancel to 0.
        InputSystem.Instance.steer = -leftButtonController.inputValue + rightButtonController.inputValue;
        InputSystem.Instance.boost = boostButtonController.inputValue;
    }
}
