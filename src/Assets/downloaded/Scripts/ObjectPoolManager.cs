/*
 * Collects every EZObjectPool among this object's children into a name-keyed table in Awake, and
 * lets other scripts take pooled objects by pool name through static calls on the single Instance.
 */
using System.Collections.Generic;
using EZObjectPools;
using UnityEngine;

public class ObjectPoolManager : MonoBehaviour
{
	private static ObjectPoolManager sInstance = null;

	public Dictionary<string, EZObjectPool> objectPoolTable;

	public static ObjectPoolManager Instance
	{
		get
		{
			return ObjectPoolManager.sInstance;
		}
		private set
		{
		}
	}

	public static bool ContainsKeyTable(string name)
	{
		return ObjectPoolManager.Instance.objectPoolTable.ContainsKey(name);
	}

	/// <summary>
	/// An unknown name returns false with obj null rather than throwing; known names pass through
	/// to that pool's own TryGetNextObject.
	/// </summary>
	public static bool TryGetNextObject(string name, Vector3 pos, Quaternion rot, out GameObject obj)
	{
		if (!ObjectPoolManager.ContainsKeyTable(name))
		{
			obj = null;
			return false;
		}
		return ObjectPoolManager.Instance.objectPoolTable[name].TryGetNextObject(pos, rot, out obj);
	}

	private void Awake()
	{
		ObjectPoolManager.sInstance = this;
		this.objectPoolTable = new Dictionary<string, EZObjectPool>();
		EZObjectPool[] pools = base.GetComponentsInChildren<EZObjectPool>();
		for (int i = 0; i < pools.Length; i++)
		{
			// Dictionary.Add throws if two child pools share a PoolName; pools created after Awake
			// are never registered.
			this.objectPoolTable.Add(pools[i].PoolName, pools[i]);
		}
	}

	public void AllDisable()
	{
		foreach (KeyValuePair<string, EZObjectPool> keyValuePair in this.objectPoolTable)
		{
			keyValuePair.Value.AllInActive();
		}
	}
}
