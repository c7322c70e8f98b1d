/*
 * Keeps up to five pools of inactive clones of assigned prefabs, so that callers reuse objects
 * rather than instantiate them during play. Awake publishes the instance through current, and
 * Start fills each pool whose prefab is set with its configured number of deactivated clones. Each
 * GetPooledObjectTypeN returns the first clone that is inactive in the hierarchy, and the caller
 * activates it. An object goes back to its pool simply by being deactivated. When every clone is
 * in use, willGrow decides between adding a new clone and returning null.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPoolerScript : MonoBehaviour {

    /// <summary>
    /// Set by the most recently awakened pooler, so a second pooler in the scene would replace the
    /// first for every caller.
    /// </summary>
    public static ObjectPoolerScript current;
    public GameObject pooledObjectType1;
    public GameObject pooledObjectType2;
    public GameObject pooledObjectType3;
    public GameObject pooledObjectType4;
    public GameObject pooledObjectType5;
    
    /// <summary>
    /// Number of clones each pool holds after Start; zero or a negative amount leaves that pool
    /// empty, so every request then grows it or gets null.
    /// </summary>
    public int pooledAmountType1 = 20;
    public int pooledAmountType2 = 5;
    public int pooledAmountType3 = 1;
    public int pooledAmountType4 = 10;
    public int pooledAmountType5 = 10;
    /// <summary>
    /// Shared by all five pools; when it is false, a pool never holds more than its starting
    /// amount.
    /// </summary>
    public bool willGrow = true;

    /// <summary>
    /// A list stays null when its prefab is unassigned, and the matching getter must not be called
    /// before Start has filled it.
    /// </summary>
    List<GameObject> pooledObjectsType1;
    List<GameObject> pooledObjectsType2;
    List<GameObject> pooledObjectsType3;
    List<GameObject> pooledObjectsType4;
    List<GameObject> pooledObjectsType5;
    
    void Awake()
    {
        current = this;
    }

    void Start()
    {
        // A pool whose prefab is unassigned is skipped, and its list is left null.
        if (pooledObjectType1 != null)
        {
            pooledObjectsType1 = new List<GameObject>();
            for (int i = 0; i < pooledAmountType1; i++)
            {
                GameObject obj = (GameObject)Instantiate(pooledObjectType1);
                // Deactivated so that the getters treat the clone as free.
                obj.SetActive(false);
                pooledObjectsType1.Add(obj);
            }
        }
        if (pooledObjectType2 != null)
        {
            pooledObjectsType2 = new List<GameObject>();
            for (int i = 0; i < pooledAmountType2; i++)
            {
                GameObject obj = (GameObject)Instantiate(pooledObjectType2);
                obj.SetActive(false);
                pooledObjectsType2.Add(obj);
            }
        }
        if (pooledObjectType3 != null)
        {
            pooledObjectsType3 = new List<GameObject>();
            for (int i = 0; i < pooledAmountType3; i++)
            {
                GameObject obj = (GameObject)Instantiate(pooledObjectType3);
                obj.SetActive(false);
                pooledObjectsType3.Add(obj);
            }
        }
        if (pooledObjectType4 != null)
        {
            pooledObjectsType4 = new List<GameObject>();
            for (int i = 0; i < pooledAmountType4; i++)
            {
                GameObject obj = (GameObject)Instantiate(pooledObjectType4);
                obj.SetActive(false);
                pooledObjectsType4.Add(obj);
            }
        }
        if (pooledObjectType5 != null)
        {
            pooledObjectsType5 = new List<GameObject>();
            for (int i = 0; i < pooledAmountType5; i++)
            {
                GameObject obj = (GameObject)Instantiate(pooledObjectType5);
                obj.SetActive(false);
                pooledObjectsType5.Add(obj);
            }
        }
    }
    /// <summary>
    /// Scans in list order and returns the first free clone. For example, with 20 clones where
    /// indices 0 to 2 are active, it returns index 3. Because activeInHierarchy is checked, a clone
    /// under an inactive parent also counts as free.
    /// </summary>
    public GameObject GetPooledObjectType1()
    {
        for (int i = 0; i < pooledObjectsType1.Count; i++)
        {
            if (!pooledObjectsType1[i].activeInHierarchy) {
                return pooledObjectsType1[i]; }
        }
        if (willGrow)
        {
            // The clone is kept in its instantiated state, not deactivated, and the pool grows by
            // one, for example from 20 to 21.
            GameObject obj = (GameObject)Instantiate(pooledObjectType1);
            pooledObjectsType1.Add(obj);
            return obj;
        }
        // Only reached when willGrow is false and all clones are in use, so callers must handle
        // null.
        return null;
    }

    /// <summary>
    /// Works the same way as GetPooledObjectType1, but for the second pool.
    /// </summary>
    public GameObject GetPooledObjectType2()
    {
        for (int i = 0; i < pooledObjectsType2.Count; i++)
        {
            if (!pooledObjectsType2[i].activeInHierarchy) {
                return pooledObjectsType2[i]; }
        }
        if (willGrow)
        {
            GameObject obj = (GameObject)Instantiate(pooledObjectType2);
            pooledObjectsType2.Add(obj);
            return obj;
        }
        return null;
    }
    /// <summary>
    /// Works the same way as GetPooledObjectType1, but for the third pool.
    /// </summary>
    public GameObject GetPooledObjectType3()
    {
        for (int i = 0; i < pooledObjectsType3.Count; i++)
        {
            if (!pooledObjectsType3[i].activeInHierarchy)
            {
                return pooledObjectsType3[i];
            }
        }
        if (willGrow)
        {
            GameObject obj = (GameObject)Instantiate(pooledObjectType3);
            pooledObjectsType3.Add(obj);
            return obj;
        }
        return null;
    }
    /// <summary>
    /// Works the same way as GetPooledObjectType1, but for the fourth pool.
    /// </summary>
    public GameObject GetPooledObjectType4()
    {
        for (int i = 0; i < pooledObjectsType4.Count; i++)
        {
            if (!pooledObjectsType4[i].activeInHierarchy)
            {
                return pooledObjectsType4[i];
            }
        }
        if (willGrow)
        {
            GameObject obj = (GameObject)Instantiate(pooledObjectType4);
            pooledObjectsType4.Add(obj);
            return obj;
        }
        return null;
    }
    /// <summary>
    /// Works the same way as GetPooledObjectType1, but for the fifth pool.
    /// </summary>
    public GameObject GetPooledObjectType5()
    {
        for (int i = 0; i < pooledObjectsType5.Count; i++)
        {
            if (!pooledObjectsType5[i].activeInHierarchy)
            {
                return pooledObjectsType5[i];
            }
        }
        if (willGrow)
        {
            GameObject obj = (GameObject)Instantiate(pooledObjectType5);
            pooledObjectsType5.Add(obj);
            return obj;
        }
        return null;
    }
}
