/*
 * Instantiates a list of inspector-configured parts when the object wakes. Each part spawns its
 * prefab, or an empty GameObject when no prefab is set. The spawn point is the part's parent
 * position, or its root position when there is no parent, plus an offset; scale and parenting are
 * applied afterwards. After each part is created, the protected onInstance event passes the new
 * object and its list index to subscribers, so derived classes can post-process parts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Blueprint : MonoBehaviour
{
    #region Fields
    
    
    #endregion Fields
    
    #region Serialize and Protected
    
    /// <summary>
    /// Subscribers must be attached before Blueprint.Awake runs, for example in an overriding Awake
    /// before calling base.Awake, or they receive no parts.
    /// </summary>
    protected event Action<GameObject, int> onInstance;

    [SerializeField]
    protected List<PartsConstruction> parts = new List<PartsConstruction>();

    #region Inner class
    [Serializable]
    protected class PartsConstruction
    {
        #region Встроенные поля
        [HideInInspector]
        public Transform root;

        public GameObject prefab;

        [TooltipAttribute("Родительский обьекто, можно не указывать, тогда созданный объект будет без родителя, просто в сцене")]
        [SerializeField]
        private Transform parent;

        [SerializeField]
        private Vector3 scale = Vector3.one;
        [SerializeField]
        private Vector3 replace;
        [SerializeField]
        private Quaternion rotation;

        [HideInInspector]
        public GameObject createdObj;

        #endregion

        #region Встроенные свойства
        private Vector3 positionSpawn
        {
            get
            {
                if (parent == null)
                {
                    // Example: root at (1,0,0) and replace (0,2,0) give a spawn point of (1,2,0).
                    return (root.position + replace);
                }
                else
                {
                    return (parent.position + replace);
                }
            }
        }

        public bool isMissingPrefab
        {
            get { return prefab == null; }
        }

        #endregion

        #region Встроенные метоы

        public GameObject Instance()
        {

            if (isMissingPrefab)
            {
                // The empty object gets the position and scale, but the rotation field is not
                // applied to it.
                createdObj = new GameObject("Empty obj");
                createdObj.transform.position = positionSpawn;
            }
            else
            {
                createdObj = Instantiate(prefab, positionSpawn, rotation) as GameObject;   
            }
            createdObj.transform.localScale = scale;
            // SetParent keeps the world transform by default, so the scale set just above acts as
            // a world-space scale under a scaled parent. A null parent leaves the object at the
            // scene root.
            createdObj.transform.SetParent(parent);
            return createdObj;
        }
        
        #endregion
    }
    #endregion

    #endregion Serialize and Protected

    #region Свойства и индексаторы
    public bool isMissingPrefab
    {
        // True if any part lacks a prefab; false for an empty parts list.
        get { return parts.Any(a => a.isMissingPrefab); }
    }
    #endregion Свойства и индексаторы

    #region Methods

    #region Unity
    protected virtual void Awake()
    {
        for (int i = 0; i < parts.Count; i++)
        {
            parts[i].Instance();
            if (onInstance != null)
            {
                onInstance(parts[i].createdObj, i);
            }
        }
    }
    #endregion Unity

    #endregion Methods
}
