/*
 * Drives a rigidbody car along a chain of WayPoint objects. Each FixedUpdate asks the active
 * waypoint for a target, turns the front wheel transforms toward it and pushes forward if wheels
 * touched something. Entering the active waypoint's trigger moves on to its next waypoint.
 * OnCollisionStay sets wheel contact and each drive step clears it, so contact only counts since
 * the previous step.
 */
using UnityEngine;
using System;

[System.Serializable]
public class carai : MonoBehaviour {
	public carai() {
		wheelForce = 120f;
		steerMaxAngle = 40f;
	}

	public Transform frontLeftWheel;
	public Transform frontRightWheel;
	public Transform backLeftWheel;
	public Transform backRightWheel;
	public WheelCollider backtireleft;
	public WheelCollider backtireright;
	public WheelCollider fronttireleft;
	public WheelCollider fronttireright;
	public float wheelForce;
	public bool hasWheelContact;
	private float steerMaxAngle;
	private WayPoint activeWayPoint;

	public virtual void Start() {
		activeWayPoint = WayPoint.start;
		this.rigidbody.centerOfMass = new Vector3(0, 0, 0);
		this.rigidbody.inertiaTensorRotation = Quaternion.identity;
		// Gives an inertia tensor proportional to mass, doubled about the local z axis, with no
		// rotation.
		this.rigidbody.inertiaTensor = new Vector3(1, 1, 2) * this.rigidbody.mass;
	}

	public virtual void UpdateWithTargetPosition(Vector3 target) {
		Vector3 localTargetPosition = transform.InverseTransformPoint(target);
		// Atan2 of the sideways offset over the forward offset gives the heading to the target; a
		// target 1 ahead and 1 to the right gives 45 degrees, which is clamped to 40.
		float steering = Mathf.Atan2(localTargetPosition.x, localTargetPosition.z);
		steering *= Mathf.Rad2Deg;
		steering = Mathf.Clamp(steering, -this.steerMaxAngle, this.steerMaxAngle);
		this.frontLeftWheel.localEulerAngles = new Vector3(0, steering, 0);
		this.frontRightWheel.localEulerAngles = new Vector3(0, steering, 0);
		this.rigidbody.drag = 0f;
		if (this.hasWheelContact) {
			this.backtireleft.motorTorque = 50;
			this.backtireright.motorTorque = 50;
			this.rigidbody.AddRelativeForce(0, 0, this.wheelForce);
			// The drag reset to 0 above rises to 4 while turning more than 15 degrees or moving
			// faster than 10 units per second.
			if (Mathf.Abs(steering) > 15 || this.rigidbody.velocity.magnitude > 10) {
				this.rigidbody.drag = 4f;
			}
		}

		Debug.DrawLine(this.transform.position, target);
		this.hasWheelContact = false;
	}

	public virtual void FixedUpdate() {
		Vector3 target = activeWayPoint.CalculateTargetPosition(transform.position);
		UpdateWithTargetPosition(target);
	}

	public virtual void OnTriggerEnter(Collider triggerWaypoint) {
		// Only the active waypoint's own collider advances the route; other triggers are ignored.
		if (activeWayPoint.collider == triggerWaypoint) {
			activeWayPoint = activeWayPoint.next;
		}
	}

	public virtual void OnCollisionStay(Collision collision) {
		foreach (ContactPoint contact in collision.contacts) {
			if (contact.thisCollider.transform == this.frontLeftWheel) {
				this.hasWheelContact = true;
			}
			if (contact.thisCollider.transform == this.frontRightWheel) {
				this.hasWheelContact = true;
			}
			if (contact.thisCollider.transform == this.backLeftWheel) {
				this.hasWheelContact = true;
			}
			if (contact.thisCollider.transform == this.backRightWheel) {
				this.hasWheelContact = true;
			}
		}
	}

	public virtual void Main() {
	}
}
