/*
 * Drives the touch-steered car through its four buttons and the s key, and checks the torques,
 * steering, wheel spin and friction that each frame produces.
 */
using UnityEngine;
using Xunit;

public class carcontrolllTests {
	[Fact]
	public void DrivesBrakesAndSteersByItsButtons() {
		Scene scene = Scene.Build();
		carcontrolll car = scene.touchCar;
		Scene.SetRpm(500, car.backtireleft);
		Scene.SetRpm(600, car.fronttireleft);
		// Left is pressed here and right in the next touch, and the steer goes from -15 to 15, so
		// the later press sets it.
		Scene.TouchButtons(TouchPhase.Began, car.gasButton, car.brakeButton, car.goleftside);
		Assert.Equal(-15, car.fronttireright.steerAngle);
		Scene.TouchButtons(TouchPhase.Began, car.gorightside);
		// Read before the frame so that the spin added in one frame can be checked; the test
		// expects 72 more.
		float turned = car.wheelFLTrans.localEulerAngles.x;
		PlayerLoop.Frame(0.02f);
		Assert.Equal(72, car.currentSpeed);
		Assert.Equal(50, car.backtireleft.motorTorque);
		Assert.Equal(50, car.backtireright.motorTorque);
		Assert.Equal(46, car.backtireleft.brakeTorque);
		Assert.Equal(15, car.fronttireleft.steerAngle);
		Assert.Equal(15, car.wheelFLTrans.localEulerAngles.y);
		Assert.Equal(turned + 72, car.wheelFLTrans.localEulerAngles.x, 0.01f);
	}

	[Fact]
	public void AnEndedTouchClearsTheButtonsAndTopSpeedCutsTheMotor() {
		Scene scene = Scene.Build();
		carcontrolll car = scene.touchCar;
		Scene.TouchButtons(TouchPhase.Began, car.gasButton, car.brakeButton, car.gorightside);
		// Ending one touch releases gas, brake and right alike.
		Scene.TouchButtons(TouchPhase.Ended, car.gasButton);
		PlayerLoop.Frame(0.02f);
		Assert.Equal(0, car.backtireleft.motorTorque);
		Assert.Equal(0, car.backtireright.brakeTorque);
		Assert.Equal(0, car.fronttireleft.steerAngle);
		Assert.Equal(0, car.fronttireright.steerAngle);
		Scene.TouchButtons(TouchPhase.Began, car.gasButton);
		// At 1100 rpm the car is past its top speed, so the held gas gives no torque.
		Scene.SetRpm(1100, car.backtireleft);
		PlayerLoop.Frame(0.02f);
		Assert.Equal(0, car.backtireleft.motorTorque);
	}

	[Fact]
	public void HandbrakeSlidesTheRearAboveVelocityOneAndGivesItsGripBack() {
		Scene scene = Scene.Build();
		carcontrolll car = scene.touchCar;
		// The grip of 0.9 set on the back right is what the back left gets back when the handbrake
		// lets go.
		car.backtireright.forwardFriction.stiffness = 0.9f;
		Scene.TouchButtons(TouchPhase.Began, car.gasButton);
		Input.keys.Add("s");
		// At 0.5 the handbrake does not slide the rear and both rear stiffnesses read 1; at 5 it
		// does.
		car.rigidbody.velocity = new Vector3(0, 0, 0.5f);
		PlayerLoop.Frame(0.02f);
		Assert.Equal(1, car.backtireright.forwardFriction.stiffness);
		Assert.Equal(1, car.backtireleft.sidewaysFriction.stiffness);
		car.rigidbody.velocity = new Vector3(0, 0, 5);
		PlayerLoop.Frame(0.02f);
		Assert.Equal(100, car.fronttireleft.brakeTorque);
		Assert.Equal(100, car.fronttireright.brakeTorque);
		Assert.Equal(0, car.backtireleft.motorTorque);
		Assert.Equal(0.04f, car.backtireleft.forwardFriction.stiffness);
		Assert.Equal(0.08f, car.backtireright.sidewaysFriction.stiffness);
		Input.keys.Clear();
		PlayerLoop.Frame(0.02f);
		Assert.Equal(0, car.fronttireleft.brakeTorque);
		Assert.Equal(0.9f, car.backtireleft.forwardFriction.stiffness);
		Assert.Equal(1, car.backtireleft.sidewaysFriction.stiffness);
	}
}
