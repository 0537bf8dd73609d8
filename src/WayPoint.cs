using UnityEngine;
using System;

[System.Serializable]
public class WayPoint : MonoBehaviour {
	// A static can't be set in a scene, so the waypoint flagged as the route's first names itself
	// in Awake.
	public static WayPoint start;
	public bool isStart;
	public WayPoint next;

	public virtual void Awake() {
		if (isStart) {
			start = this;
		}
	}

	public virtual Vector3 CalculateTargetPosition(Vector3 position) {
		return transform.position;
	}
}
