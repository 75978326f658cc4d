/*
 * A short-lived bomb that counts its lifetime down each physics step, calls Dead at zero, ignores
 * collisions, and stops moving once under 1.75 seconds remain.
 */
using UnityEngine;

public class MiniClusterBombBullet : Bullet
{

	protected override void OnSpawned()
	{
		base.OnSpawned();

		timeAlive = 2f;
	}

	public void OverrideTimeAlive(float val)
	{
		timeAlive = val;
	}

	protected override void FixedUpdate()
	{
	    timeAlive -= Time.deltaTime;
	    if(timeAlive <= 0f)
	    {
			Dead();
	    }

		if(timeAlive < 1.75f)
		{
			speed = 10f;
			GetComponent<Rigidbody>().velocity = Vector3.zero;
		}
	}

	protected override void OnCollisionEnter(Collision col)
	{
	}
}
