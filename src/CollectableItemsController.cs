/*
 * Forwards Init, Show and Hide to every item in collectableItemsControllers, in list order. The
 * checkpoint total is simply the list's length.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class CollectableItemsController : BaseMonoBehaviour
{
    #region PUBLIC_METHODS

    public override void Init()
    {
        // The list must be assigned. A null entry would throw and skip the items after it.
        collectableItemsControllers.ForEach(
            collectableItemController => {
                collectableItemController.Init();
            }
        );
    }

    public override void Show()
    {
        collectableItemsControllers.ForEach(
            collectableItemController => {
                collectableItemController.Show();
            }
        );
    }

    public override void Hide()
    {
        collectableItemsControllers.ForEach(
            collectableItemController => {
                collectableItemController.Hide();
            }
        );
    }

    #endregion PUBLIC_METHODS

    #region GETTERS_SETTERS

    // Getters
    public int TotalCheckpointsAmount => this.collectableItemsControllers.Count;

    #endregion GETTERS_SETTERS

    // Definitions
    public List<CollectableItemController> collectableItemsControllers;
}
