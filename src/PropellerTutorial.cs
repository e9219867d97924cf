/*
 * Spins about local up at a fixed 1000 degrees per second.
 */
using UnityEngine;

public class PropellerTutorial : MonoBehaviour
{
	public void  Update ()
	{
		transform.Rotate(Vector3.up, 100 * Time.deltaTime * 10);
	}
}
