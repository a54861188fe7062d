/*
 * Runs one stage. Init prepares its collectables. Show reveals the collectables and replaces any
 * existing dynamic-objects instance with a fresh copy of the prefab, so each Show starts that
 * content anew. Hide hides the collectables and leaves the dynamic objects as they are.
 */
using UnityEngine;

public class StageController : BaseMonoBehaviour
{
    #region PUBLIC_METHODS

    public override void Init()
    {
        base.Init();

        // Unlike Show and Hide, this line has no null check, so the field must be assigned before
        // Init.
        collectableItemsController.Init();
    }

    public override void Show()
    {
        base.Show();

        if (collectableItemsController != null)
        {
            collectableItemsController.Show();
        }

        if (dynamicObjects != null)
        {
            // Destroy takes effect at the end of the frame, so the old and new copies coexist
            // briefly.
            Destroy(dynamicObjects);
        }

        if (dynamicObjectsPrefab != null)
        {
            dynamicObjects = Instantiate(dynamicObjectsPrefab, transform);
            // The copy is activated even if the prefab is saved inactive.
            dynamicObjects.SetActive(true);
        }
    }

    public override void Hide()
    {
        base.Hide();

        if (collectableItemsController != null)
        {
            collectableItemsController.Hide();
        }
    }

    #endregion PUBLIC_METHODS

    #region PUBLIC_PROPERTIES

    public Transform spawnPoint;
    public CollectableItemsController collectableItemsController;
    public GameObject dynamicObjectsPrefab;

    private GameObject dynamicObjects;

    #endregion PUBLIC_PROPERTIES
}
