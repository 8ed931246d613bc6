/*
 * Pushes every direct child that has a Rigidbody opposite to the given direction, scaled by
 * powerPush.
 */
using UnityEngine;

public class RagdollForce : MonoBehaviour {

	public Vector3 DirectionOfForce;
	public float powerPush;

	public void addForce(Vector3 dir)
	{
		DirectionOfForce = dir * powerPush * -1;

		foreach(Transform t in this.transform)
		{
			if(t.gameObject.GetComponent<Rigidbody>())
			{
				t.gameObject.GetComponent<Rigidbody>().AddForce(DirectionOfForce);
				print(t.name);
			}
		}
	}
}
