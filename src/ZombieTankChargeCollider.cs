/*
 * While active, takes nav control from zombies inside its trigger and pushes them away from its
 * parent's position. It hands control back when they leave or when the collider is disabled.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Support class to assist ZombieTank charge behaviour for knocking away zombies
/// </summary>
public class ZombieTankChargeCollider : MonoBehaviour
{
	private List<GameObject> triggerGameObjects = new List<GameObject>();

	//When charging is over
	void OnDisable()
	{
		foreach (GameObject g in triggerGameObjects){
			g.GetComponent<Zombie>().EnableNavMesh();
		}

		triggerGameObjects.Clear();
	}

	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.CompareTag("Zombie")){
			col.gameObject.GetComponent<Zombie>().DisableNavMesh();
			triggerGameObjects.Add(col.gameObject);
		}
	}

	//Knock zombies away
	void OnTriggerStay(Collider col)
	{
		if (col.gameObject.CompareTag("Zombie")){
			Vector3 direction = col.gameObject.transform.position - transform.parent.position;
			float magnitude = direction.magnitude;
			direction.Normalize();

			// After normalising, dividing by the distance weakens the push with range: a zombie 2
			// units away gets an impulse of 0.5 for each physics step it stays inside.
			direction = direction / magnitude;

			col.gameObject.GetComponent<Rigidbody>().AddForce(direction, ForceMode.Impulse);
		}
	}

	void OnTriggerExit(Collider col)
	{
		if (col.gameObject.CompareTag("Zombie")){
			col.gameObject.GetComponent<Zombie>().EnableNavMesh();
			triggerGameObjects.Remove(col.gameObject);
		}
	}
}
