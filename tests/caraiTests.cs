/*
 * Drives the AI car by contact and trigger messages and reads its steering, motor torque, speed
 * and drag.
 */
using UnityEngine;
using Xunit;

public class caraiTests {
	[Fact]
	public void DrivesTowardTheActiveWayPointAndMovesOnToTheNext() {
		Scene scene = Scene.Build();
		carai ai = scene.ai;
		Scene.Contact(ai, ai.backtireright);
		PlayerLoop.Frame(0.02f);
		// 7.13 degrees is WayPointA's bearing from the car at the origin: atan(5/40).
		Assert.Equal(7.13f, ai.frontLeftWheel.localEulerAngles.y, 0.01f);
		Assert.Equal(7.13f, ai.frontRightWheel.localEulerAngles.y, 0.01f);
		Assert.Equal(50, ai.backtireleft.motorTorque);
		Assert.Equal(50, ai.backtireright.motorTorque);
		Assert.Equal(2.4f, ai.rigidbody.velocity.z, 0.001f);
		Assert.Equal(0, ai.rigidbody.drag);
		ai.transform.position = scene.route[0].transform.position;
		ai.gameObject.SendMessage("OnTriggerEnter", scene.route[0].collider);
		PlayerLoop.Frame(0.02f);
		// From A at (5, 0, 40), WayPointB at (-5, 0, 60) lies at atan(-10/20), which is -26.57
		// degrees.
		Assert.Equal(-26.57f, ai.frontLeftWheel.localEulerAngles.y, 0.01f);
	}

	[Fact]
	public void HoldsTheBearingDragsOnSharpTurnsAndDrivesOnlyWithContact() {
		Scene scene = Scene.Build();
		carai ai = scene.ai;
		ai.transform.localEulerAngles = new Vector3(0, -45, 0);
		PlayerLoop.Frame(0.02f);
		// Turned to -45 degrees, the car sees A about 52 degrees to the right, and the wheels stop
		// at 40; without contact nothing drives.
		Assert.Equal(40, ai.frontLeftWheel.localEulerAngles.y, 0.01f);
		Assert.Equal(0, ai.backtireleft.motorTorque);
		Assert.Equal(0, ai.rigidbody.velocity.magnitude);
		Assert.Equal(0, ai.rigidbody.drag);
		Scene.Contact(ai, ai.fronttireleft);
		PlayerLoop.Frame(0.02f);
		Assert.Equal(4, ai.rigidbody.drag);
		ai.transform.localEulerAngles = new Vector3();
		// Entering B's trigger while A is the target leaves the steering on A.
		ai.gameObject.SendMessage("OnTriggerEnter", scene.route[1].collider);
		PlayerLoop.Frame(0.02f);
		Assert.Equal(7.13f, ai.frontLeftWheel.localEulerAngles.y, 0.01f);
	}
}
