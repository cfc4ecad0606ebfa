/*
 * Keeps this object at the target's position plus the offset measured in Start; with keepOffset
 * off, Start snaps it onto the target, so that offset is zero.
 */
using UnityEngine;

public class TargetFollower : MonoBehaviour {
	[SerializeField] private Transform target;

	[SerializeField] private bool keepOffset;

	Vector3 offset;

// Use this for initialization
	void Start () {
		if (!keepOffset) {
			transform.position = target.position;
		}
			
		offset = transform.position - target.position;
	}
	
	void FixedUpdate () {
		if (transform.position != target.position) {
			transform.position = target.position + offset;
		}
	}
}
