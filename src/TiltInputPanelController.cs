/*
 * Tilt steering: each frame, while active, it copies the gas, brake and boost button values and a
 * scaled accelerometer reading into the shared InputSystem singleton.
 */
using UnityEngine;

public class TiltInputPanelController : BaseMonoBehaviour
{
    public ButtonController boostButtonController;
    public ButtonController gasButtonController;
    public ButtonController brakeButtonController;

    [Header("JoystickPanelController")]
    public float gyroSensitivity = 3f;

    /// <summary>
    /// Runs each frame while this component is active, so InputSystem holds fresh values every
    /// frame the panel is active.
    /// </summary>
    void Update()
    {
        SetInput();
    }

    public override void Show()
    {
        // A Show call on an already active panel returns early, so the buttons are not shown
        // again.
        if (gameObject.activeInHierarchy)
        {
            return;
        }

        base.Show();
        boostButtonController.Show();
        gasButtonController.Show();
        brakeButtonController.Show();
    }

    public override void Hide()
    {
        base.Hide();
        boostButtonController.Hide();
        gasButtonController.Hide();
        brakeButtonController.Hide();
        // Writes once more after the buttons are hidden, so InputSystem gets what the buttons
        // report at that moment and not only the values from the last Update.
        SetInput();
    }

    void SetInput()
    {
        InputSystem.Instance.gas = gasButtonController.inputValue;
        InputSystem.Instance.brake = brakeButtonController.inputValue;
        InputSystem.Instance.boost = boostButtonController.inputValue;
        InputSystem.Instance.steer = GetGyroInput();
    }

    /// <summary>
    /// Steer is the device's sideways acceleration times gyroSensitivity, with no clamp here: x =
    /// 0.2 with the default 3 gives 0.6.
    /// </summary>
    float GetGyroInput()
    {
        return Input.acceleration.x * gyroSensitivity;
    }
}
