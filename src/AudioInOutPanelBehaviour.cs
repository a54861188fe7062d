/*
 * Plays an optional UI sound when the object is enabled and another when it is disabled, through
 * the shared AudioSystem instance. A clip left unassigned is skipped.
 */
using UnityEngine;

public class AudioInOutPanelBehaviour : MonoBehaviour
{
	[SerializeField]
	private AudioClip 					inAudioClip 				= default(AudioClip);
	[SerializeField]
	private AudioClip 					outAudioClip 				= default(AudioClip);

	private void OnEnable()
	{
		if (this.inAudioClip != null)
		{
			AudioSystem.Instance.PlayAudioClip(this.inAudioClip, AudioLayer.UI);
		}
	}


	private void OnDisable()
	{
		if (this.outAudioClip != null)
		{
			AudioSystem.Instance.PlayAudioClip(this.outAudioClip, AudioLayer.UI);
		}
	}
}
