/*
 * Orbits the object around the world origin's vertical axis.
 */
using UnityEngine;

public class VPCameraRotation : MonoBehaviour {
	public void Update() {
		// Scaling by deltaTime gives 25 degrees per second at any frame rate.
		transform.RotateAround(Vector3.zero, Vector3.up, 25*Time.deltaTime);
	}
}
