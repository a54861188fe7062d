/*
 * Runs one pickup item. Init spawns optional idle particles and the collision particle, then
 * caches the renderer and collider. Show and Hide toggle only those two components, so the object
 * and its coroutines stay alive. When a Player-layer collider enters, a coroutine plays a sound
 * and the burst, and shakes the scale. When the shake ends, the coroutine hides the item.
 */
using System.Collections;

using DG.Tweening;

using UnityEngine;

public class CollectableItemController : BaseMonoBehaviour
{
    #region PUBLIC_METHODS

    public override void Init()
    {
        if (activePSPrefab != null)
        {
            Instantiate(activePSPrefab, transform);
        }

        if (collisionPSPrefab != null)
        {
            // The burst is parented to the item's parent, so the scale shake on this item doesn't
            // resize it. OnTriggerEnterRoutine plays it without a null check, so the prefab must
            // be set.
            collisionPS = Instantiate(collisionPSPrefab, transform.parent).GetComponent<ParticleSystem>();
        }

        rend = GetComponent<MeshRenderer>();
        col = GetComponent<Collider>();
    }

    public override void Show()
    {
        base.Show();

        rend.enabled = true;
        col.enabled = true;
    }

    public override void Hide()
    {
        rend.enabled = false;
        // Turning off the collider stops further trigger entries until the next Show.
        col.enabled = false;
    }

    private void OnTriggerEnter(Collider collider)
    {
        // Only colliders on the Player layer trigger collection.
        if (collider.gameObject.layer != (int) CollisionLayer.Player)
        {
            return;
        }

        StartCoroutine(OnTriggerEnterRoutine());
    }

    #endregion PUBLIC_METHODS

    #region PRIVATE_METHODS

    private IEnumerator OnTriggerEnterRoutine()
    {
        // Audio System
        Singleton<AudioSystem>.Instance.PlayAudioClip("Checkpoint", AudioLayer.Gameplay, false);

        collisionPS.Play();

        // The shake settings are 0.3 s duration, strength 1, vibrato 10, randomness 90, with fade
        // out. Hide runs in the completion callback.
        transform.DOShakeScale(0.3f, 1, 10, 90, true).OnComplete(() => {
            Hide();
        });

        // This polls every 0.1 s while the burst plays, so the coroutine stays alive until the
        // particles stop.
        while (collisionPS.isPlaying)
        {
            yield return new WaitForSeconds(0.1f);
        }
    }

    #endregion PRIVATE_METHODS

    #region PRIVATE_PROPERTIES

    private Renderer rend;
    private Collider col;

    #endregion PRIVATE_PROPERTIES

    #region SERIALIZABLE_PROPERTIES

    [SerializeField] private GameObject activePSPrefab;
    [SerializeField] private GameObject collisionPSPrefab;

    [SerializeField] private float animationTime = 0.3f;

    #endregion SERIALIZABLE_PROPERTIES

    #region PRIVATE_PROPERTIES

    private ParticleSystem collisionPS;

    #endregion PRIVATE_PROPERTIES
}
