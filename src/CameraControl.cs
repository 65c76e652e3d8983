/*
 * Keeps the camera a set distance from the target at a damped height and yaw, then aims it at the
 * target. FixedUpdate stores the wanted yaw in rotationVector, taking the target's yaw plus 180
 * degrees when rotate is set, and LateUpdate eases toward it after the target has moved.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour {

	public Transform target;
	Vector3 rotationVector;

	public float distance = 6.4f;
	public float height = 4.4f;
	public float rotationDamping = 3.0f;
	public float heightDamping = 2.0f;
	
	public bool rotate = true;

	private void LateUpdate () {

		float wantedRotationAngle = rotationVector.y;
		float wantedHeight = target.position.y + height;
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		// Each frame covers damping times deltaTime of the remaining gap: with heightDamping 2 and
		// deltaTime 0.02, that is 4 percent.
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		
		Quaternion currentRotation = Quaternion.Euler (0.0f, currentRotationAngle, 0.0f);
		
		transform.position = target.position;		
		transform.position -= currentRotation * Vector3.forward * distance;
		
		Vector3 pos = transform.position;
		pos.y = currentHeight;
		transform.position = pos ;
		
		transform.LookAt (target);
	
	}
	
	private void FixedUpdate() {
		if (rotate) {
			rotationVector.y = target.eulerAngles.y + 180.0f;
		} else {
			rotationVector.y = target.eulerAngles.y;
		}
	}
}
