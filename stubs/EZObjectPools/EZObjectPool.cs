// Stand-in for the EZObjectPools asset: a named pool of inactive copies of a template, parented under the pool.
using System.Collections.Generic;
using UnityEngine;

namespace EZObjectPools
{
    public class EZObjectPool : MonoBehaviour
    {
        public string PoolName;
        public GameObject Template;
        public int PoolSize;
        public bool InstantiateOnAwake = true;
        public bool AutoResize;

        private readonly List<GameObject> copies = new List<GameObject>();
        private bool created;

        private void Awake()
        {
            if (InstantiateOnAwake)
            {
                CreatePool();
            }
        }

        private void CreatePool()
        {
            created = true;
            if (Template == null)
            {
                return;
            }
            for (int i = copies.Count; i < PoolSize; i++)
            {
                AddCopy();
            }
        }

        private GameObject AddCopy()
        {
            GameObject copy = Instantiate(Template, transform);
            copy.SetActive(false);
            copies.Add(copy);
            return copy;
        }

        public bool TryGetNextObject(Vector3 pos, Quaternion rot, out GameObject obj)
        {
            if (!created)
            {
                CreatePool();
            }
            copies.RemoveAll(c => c == null);
            obj = copies.Find(c => !c.activeSelf);
            if (obj == null && AutoResize && Template != null)
            {
                obj = AddCopy();
            }
            if (obj == null)
            {
                return false;
            }
            obj.transform.position = pos;
            obj.transform.rotation = rot;
            obj.SetActive(true);
            return true;
        }

        public void AllInActive()
        {
            foreach (GameObject copy in copies)
            {
                if (copy != null)
                {
                    copy.SetActive(false);
                }
            }
        }
    }
}
