/*
 * In Awake, subscribes to the Button on the same GameObject so that each click plays the assigned
 * clip on the UI audio layer.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioOnClickButtonBehaviour : MonoBehaviour
{
    [SerializeField]
    private AudioClip audioClip = default;

    private void Awake()
    {
        this.GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioSystem.Instance.PlayAudioClip(this.audioClip, AudioLayer.UI);
        });
    }
}
