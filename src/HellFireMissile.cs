/*
 * A missile whose behaviour depends on saved upgrades. From tier 2 it scatters mini cluster bombs
 * on death. Tier 3 also picks, once, the zombie in its target area with the most neighbours, then
 * steers at that group's centre on every physics step.
 */
using UnityEngine;

public class HellFireMissile : Bullet
{

	public enum HellFireType
	{
		NORMAL,
		CLUSTERBOMB,
		COLDSEEKING
	}

	private Zombie closestZombie;
	private int tier = 1;
	private Vector3 boxCenter = Vector3.up;
	private Vector3 boxSize = new Vector3(20f, 1f, 20f);
	private bool canCheckForSeekingBounds = true;

	protected override void OnSpawned()
	{
		base.OnSpawned();

		// Flags are checked in ascending order, so the cold-seeking flag, checked last, sets tier
		// 3.
		if(ZombieSaveManager.Instance.GetBool(("HellFire" + HellFireMissile.HellFireType.CLUSTERBOMB.ToString()) + "Unlocked"))
		{
			tier = 2;
		}

		if(ZombieSaveManager.Instance.GetBool(("HellFire" + HellFireMissile.HellFireType.COLDSEEKING.ToString()) + "Unlocked"))
		{
			tier = 3;
		}

		closestZombie = null;


		if(tier == 3)
		{
			canCheckForSeekingBounds = true;
		}
		else 
		{
			canCheckForSeekingBounds = false;
		}
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();

		if(tier == 3 
			&& canCheckForSeekingBounds)
		{
			// The box is 20 by 20 across and 1 high, centred one unit above the target; OverlapBox
			// takes half extents, hence the halving.
			Collider[] hitColliders = Physics.OverlapBox(targetPosition + boxCenter, boxSize * 0.5f, Quaternion.identity, (1 << LayerMask.NameToLayer("Zomobie")), QueryTriggerInteraction.Ignore);
			if(hitColliders.Length > 0)
			{
				// Pick the zombie with the most neighbors
				int closestNeighbors = -1;
				for(int i = 0; i < hitColliders.Length; i++)
				{
					Zombie zomb = hitColliders[i].transform.gameObject.GetComponent<Zombie>();
					// Strict greater-than keeps the first collider found when counts tie.
					if(zomb.NearestNeighborCount > closestNeighbors)
					{
						closestNeighbors = zomb.NearestNeighborCount;
						closestZombie = zomb;
					}
				}
			}
			// Cleared after one query whether or not a zombie was found, so the search runs once
			// per spawn.
			canCheckForSeekingBounds = false;
		}

		if(closestZombie != null)
		{
			Vector3 newTargetPos = closestZombie.transform.position;
			for(int i = 0; i < closestZombie.NearestNeighborCount; i++)
			{
				newTargetPos += closestZombie.Neighbors[i].transform.position;
			}

			// Averages the zombie with its neighbours: with two neighbours, three positions are
			// summed and divided by 3.
			newTargetPos /= (closestZombie.NearestNeighborCount + 1);

			targetPosition = newTargetPos;
		}
	}

	protected override void Dead()
	{
		base.Dead();

		closestZombie = null;

		if(tier > 1)
		{
			int numBombs = 8;
			for(int i = 0; i < numBombs; i++)
			{
				// Each of the 8 bombs starts one unit above the death point, offset randomly
				// within a radius of 2.
				Vector3 miniBombPos = transform.position + new Vector3(0f, 1f, 0f)+ UnityEngine.Random.insideUnitSphere * 2f;
				GameObject go = BulletPoolManager.Instance.Instantiate(BulletPoolManager.BulletType.MINI_CLUSTER_BOMB, miniBombPos, Quaternion.identity);
				MiniClusterBombBullet miniBomb = go.GetComponent<MiniClusterBombBullet>();				
				miniBomb.TargetPosition = miniBombPos;

				miniBomb.OverrideTimeAlive(UnityEngine.Random.Range(0.5f,2f));

				go.GetComponent<Rigidbody>().AddExplosionForce(1000f,transform.position,2f);
			}
		}
	}

}
