/*
 * Turns pointer presses on a UI element into a smoothed axis value between 0 and 1. The pointer
 * handlers set isPressed, and Update ramps inputValue up or down toward it. In Key mode a press
 * lasts only until the end of the frame, giving a short pulse instead of a held input. Hide clears
 * both the value and the flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonController : BaseMonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    private const float MIN_VALUE = 0.0f;
    private const float MAX_VALUE = 1.0f;

    public enum ButtonMode
    {
        Button,
        Key
    }

    public ButtonMode buttonMode;
    public float inputValue = 0.0f;
    public float sensitivity = 15.0f;
    public float gravity = 15.0f;
    public bool isPressed;

    private void Update()
    {
        // Each frame adds sensitivity or subtracts gravity times deltaTime. With a 0.02 s frame
        // and sensitivity 15, one frame adds 0.3, so 1 is reached in four frames.
        this.inputValue = (this.isPressed) ? this.inputValue + Time.deltaTime * this.sensitivity : this.inputValue - Time.deltaTime * this.gravity;
        this.inputValue = ExtensionMethods.Clamp(inputValue, MIN_VALUE, MAX_VALUE);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        switch (this.buttonMode)
        {
            case ButtonMode.Button:
                this.isPressed = true;
                break;
            case ButtonMode.Key:
                // Key mode ignores how long the pointer stays down. The coroutine clears isPressed
                // at the end of the frame, so with 0.02 s frames the value rises only about 0.3
                // before it starts falling.
                StartCoroutine(this.OnPointerDownRoutine());
                break;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Releasing clears the flag in both modes. The value then decays by gravity rather than
        // dropping straight to 0.
        this.isPressed = false;
    }

    public override void Hide()
    {
        base.Hide();

        // Zeroing here means the control reports no input when it is shown again, instead of a
        // leftover value from before it was hidden.
        this.inputValue = 0.0f;
        this.isPressed = false;
    }

    private System.Collections.IEnumerator OnPointerDownRoutine()
    {
        this.isPressed = true;
        yield return new WaitForEndOfFrame();
        this.isPressed = false;
    }
}
