using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps a list of instances of one prefab, created inactive in Start, and hands out an inactive
/// one on request. When none is free, it adds a new one if shouldGrow is set and returns null
/// otherwise.
/// </summary>
public class ObjectPooler : MonoBehaviour {
	public GameObject objectPrefab;
	private List<GameObject> pooledObjects;
	public int poolSize = 20;
	public bool shouldGrow = true;

	private void Start() {
		pooledObjects = new List<GameObject> ();

		for(int i=0; i<poolSize; i++)
		{
			GameObject obj = Instantiate(objectPrefab);
			obj.SetActive(false);
			pooledObjects.Add(obj);
		}
	}

	/// <summary>
	/// The object is returned still inactive; the caller must activate it, or the next call returns
	/// the same one.
	/// </summary>
	public GameObject GetObject() {
		for(int i=0; i<pooledObjects.Count; i++)
		{
			if(!pooledObjects[i].activeInHierarchy)
			{
				return pooledObjects[i];
			}
		}

		if(shouldGrow)
		{
			GameObject obj = Instantiate(objectPrefab);
			obj.SetActive(false);
			pooledObjects.Add(obj);
			return obj;
		}

		return null;
	}
}
