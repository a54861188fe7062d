/*
 * Keeps instances of one prefab under a new GameObject named poolName, parented to the given
 * transform. PopObject returns the first inactive instance, or creates a new one when all are
 * active. Returned objects are still inactive: the caller activates one to use it, and
 * deactivating it makes it free again.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameObjectPool : IPool
{
    #region Member Variables

    GameObject prefab;

    GameObject poolGameObject;

    List<GameObject> objects = new List<GameObject>();

    #endregion

    #region Methods

    public GameObjectPool(string poolName, GameObject prefab, int initialObjectAmount, Transform parent)
    {
        this.prefab = prefab;

        poolGameObject = new GameObject(poolName);
        poolGameObject.transform.parent = parent;

        Prepopulate(initialObjectAmount);
    }

    public GameObject PopObject()
    {
        foreach (var obj in objects)
        {
            if (!obj.activeInHierarchy) return obj;
        }

        return PushObject();
    }

    public GameObject PushObject()
    {
        // Created inactive so that a new object counts as free until a caller activates it.
        var obj = GameObject.Instantiate(prefab, poolGameObject.transform);
        obj.SetActive(false);

        objects.Add(obj);

        return obj;
    }
    
    #region Helper Methods

    void Prepopulate(int objectAmount)
    {
        for (int i = 0; i < objectAmount; i++)
        {
            PushObject();
        }
    }

    #endregion

    #endregion
}
