/*
 * Holds input values set from outside, plus a keyboard snapshot rebuilt each frame from the
 * Vertical and Horizontal axes, the F and Space keys, and the keypad pitch keys.
 */
using UnityEngine;

public class InputSystem : Singleton<InputSystem>
{
	public float steer,
		brake,
		gas,
		boost,
		pitch,
		handbrake;

	public InputData keyboardInputData;

	void Update()
	{
		this.keyboardInputData = new InputData(
			Input.GetAxis("Vertical"),
			Mathf.Clamp01(-Input.GetAxis("Vertical")),
			Input.GetAxis("Horizontal"),
			Input.GetKey(KeyCode.F) ? 1f : 0f,
			GetPitchInput(),
			Input.GetKey(KeyCode.Space) ? 1f : 0f
		);
	}

	private float GetPitchInput()
	{
		// Keypad 8 gives 1 and keypad 2 gives -1, so holding both gives 0.
		float pitchUp = Input.GetKey(KeyCode.Keypad8) ? 1 : 0,
			pitchDown = Input.GetKey(KeyCode.Keypad2) ? -1 : 0;

		return pitchUp + pitchDown;
	}
}
