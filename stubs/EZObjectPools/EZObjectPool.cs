// Stand-in for the EZ Object Pools asset (EZObjectPools): hands out inactive pooled objects and
// makes one more from its template when all are in use.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EZObjectPools
{
    public class EZObjectPool : MonoBehaviour
    {
        public List<GameObject> ObjectList = new List<GameObject>();
        /// <summary>Builds one pooled object, inactive (the prefab).</summary>
        public Func<GameObject> Template;

        /// <summary>Places a free object at position and rotation; the caller shows it.</summary>
        public bool TryGetNextObject(Vector3 position, Quaternion rotation, out GameObject obj)
        {
            obj = ObjectList.Find(o => !o.activeSelf);
            if (obj == null)
            {
                obj = Template();
                ObjectList.Add(obj);
            }
            obj.transform.position = position;
            obj.transform.eulerAngles = rotation.eulerAngles;
            return true;
        }
    }
}
