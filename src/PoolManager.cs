/*
 * Base pool manager holding a serialized LSPool; by default Instantiate returns null and Recycle
 * does nothing.
 */
using UnityEngine;

public class PoolManager : MonoBehaviour {

	[SerializeField]
	protected LSPool m_pool;

	public virtual GameObject Instantiate(Vector3 position, Quaternion rotation) {
		return null;
	}

	public virtual void Recycle(GameObject go) {

	}
}
