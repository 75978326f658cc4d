/*
 * Thin static wrappers that take a bullet from the pool manager's singleton; the second overload
 * also sets speed and target position on the spawned object's Bullet component before returning
 * it.
 */
using UnityEngine;

public class BulletFactory
{

	public static GameObject Create(BulletPoolManager.BulletType bulletType, Vector3 position, Quaternion rotation)
	{
		return BulletPoolManager.Instance.Instantiate(bulletType, position, rotation);
	}
	
	public static GameObject Create(BulletPoolManager.BulletType bulletType, Vector3 position, Quaternion rotation, Vector3 targetPositon, float speed)
	{
		GameObject go = BulletPoolManager.Instance.Instantiate(bulletType, position, rotation);
		Bullet bl = go.GetComponent<Bullet>();
		bl.Speed = speed;
		bl.TargetPosition = targetPositon;
		return go;
	}

}
