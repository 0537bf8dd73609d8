/*
 * Drives the drift car by keyboard on desktop and by touch buttons on Android, checking steering,
 * torque, braking, friction, nitro, slow motion and wheel-mesh heights.
 */
using UnityEngine;
using Xunit;

public class cardriftTests {
	[Fact]
	public void DrivesByTheKeyboardOnDesktop() {
		Scene scene = Scene.Build();
		cardrift car = scene.drift;
		Input.axes["Horizontal"] = 1;
		Input.axes["Vertical"] = 1;
		car.rigidbody.velocity = new Vector3(0, 0, 25);
		Scene.SetRpm(500, car.backtireleft);
		PlayerLoop.Frame(0.02f);
		PlayerLoop.Frame(0.02f);
		Assert.Equal(5.5f, car.fronttireleft.steerAngle, 0.001f);
		Assert.Equal(5.5f, car.fronttireright.steerAngle, 0.001f);
		Assert.Equal(50, car.backtireleft.motorTorque);
		Assert.Equal(50, car.backtireright.motorTorque);
		Assert.Equal("72", car.showSpeed.text);
	}

	[Fact]
	public void TakesTouchButtonsOnPhonesAndReversesByTheBrake() {
		Scene scene = Scene.Build();
		cardrift car = scene.drift;
		car.backtireright.forwardFriction.stiffness = 0.9f;
		// On Android the keyboard axis is ignored: Vertical 1 gives no torque until the gas button
		// is touched.
		Application.platform = RuntimePlatform.Android;
		Input.axes["Vertical"] = 1;
		Scene.SetRpm(500, car.backtireleft);
		PlayerLoop.Frame(0.02f);
		PlayerLoop.Frame(0.02f);
		Assert.Equal(0, car.backtireleft.motorTorque);
		Assert.Equal(0.9f, car.fronttireleft.forwardFriction.stiffness);
		Scene.TouchButtons(TouchPhase.Began, car.gasButton, car.gorightside);
		PlayerLoop.Frame(0.02f);
		// This touch runs the frame, with gas, right and brake held at 500 rpm, that the
		// assertions below read; the brake holds 50 while the wheel rolls forward.
		Scene.TouchButtons(TouchPhase.Began, car.brakeButton);
		Assert.Equal(50, car.backtireleft.motorTorque);
		Assert.Equal(10, car.fronttireleft.steerAngle);
		Assert.Equal(50, car.backtireright.brakeTorque);
		Scene.SetRpm(0, car.backtireleft);
		PlayerLoop.Frame(0.02f);
		// With the wheel stopped, the brake now reverses: after two frames its brake torque is 0
		// and its motor torque -50.
		Scene.TouchButtons(TouchPhase.Began, car.brakeButton);
		PlayerLoop.Frame(0.02f);
		PlayerLoop.Frame(0.02f);
		Assert.Equal(0, car.backtireright.brakeTorque);
		Assert.Equal(-50, car.backtireright.motorTorque);
		Scene.SetRpm(-100, car.backtireleft);
		PlayerLoop.Frame(0.02f);
		Assert.Equal(0.05f, car.fronttireleft.forwardFriction.stiffness);
		Assert.Equal(0.05f, car.fronttireright.sidewaysFriction.stiffness);
	}

	[Fact]
	public void HandbrakeDriftsAboveSpeedOneAndHoldsBelowZero() {
		Scene scene = Scene.Build();
		cardrift car = scene.drift;
		car.backtireright.forwardFriction.stiffness = 0.9f;
		Input.axes["Vertical"] = 1;
		// The stub's GetKey looks the name up in the key set, so adding "space" holds the
		// handbrake.
		Input.keys.Add("space");
		Scene.SetRpm(500, car.backtireleft);
		PlayerLoop.Frame(0.02f);
		PlayerLoop.Frame(0.02f);
		Assert.Equal(100, car.fronttireleft.brakeTorque);
		Assert.Equal(100, car.fronttireright.brakeTorque);
		Assert.Equal(0, car.backtireleft.motorTorque);
		Assert.Equal(0.05f, car.backtireleft.forwardFriction.stiffness);
		Assert.Equal(0.05f, car.backtireright.sidewaysFriction.stiffness);
		// At rest the rear grip goes back to 1 although the handbrake is still held.
		Scene.SetRpm(0, car.backtireleft);
		PlayerLoop.Frame(0.02f);
		Assert.Equal(1, car.backtireleft.forwardFriction.stiffness);
		Input.keys.Clear();
		PlayerLoop.Frame(0.02f);
		PlayerLoop.Frame(0.02f);
		Assert.Equal(0, car.fronttireleft.brakeTorque);
		Assert.Equal(0.9f, car.backtireright.forwardFriction.stiffness);
		Assert.Equal(1, car.backtireright.sidewaysFriction.stiffness);
		Input.keys.Add("space");
		// Rolling backward, the handbrake brakes the front but leaves the rear grip at 1.
		Scene.SetRpm(-100, car.backtireleft);
		PlayerLoop.Frame(0.02f);
		PlayerLoop.Frame(0.02f);
		Assert.Equal(100, car.fronttireright.brakeTorque);
		Assert.Equal(1, car.backtireleft.sidewaysFriction.stiffness);
	}

	[Fact]
	public void NitroBoostsForThreeScaledSeconds() {
		Scene scene = Scene.Build();
		ParticleSystem flame = GameObject.Find("ParticleSystem").particleSystem;
		ParticleSystem secondFlame = GameObject.Find("ParticleSystem2").particleSystem;
		AudioSource sound = flame.audio;
		Assert.False(flame.enableEmission);
		Assert.False(secondFlame.enableEmission);
		Scene.TouchButtons(TouchPhase.Began, scene.drift.nos);
		// The two touch frames add 0.04 s, so the boost is still on at 2.94 s and off at 3.04 s,
		// with the time scale at 1.
		Scene.TouchButtons(TouchPhase.Ended, scene.drift.nos);
		PlayerLoop.Frame(2.9f);
		Assert.Equal(80, scene.drift.maxTorque);
		Assert.True(flame.enableEmission);
		Assert.True(secondFlame.enableEmission);
		Assert.True(sound.enabled);
		PlayerLoop.Frame(0.1f);
		Assert.Equal(50, scene.drift.maxTorque);
		Assert.False(flame.enableEmission);
		Assert.False(secondFlame.enableEmission);
		Assert.False(sound.enabled);
	}

	[Fact]
	public void SlowMotionLastsThreeScaledSeconds() {
		Scene scene = Scene.Build();
		Scene.TouchButtons(TouchPhase.Began, scene.drift.slowcar);
		Scene.TouchButtons(TouchPhase.Ended, scene.drift.slowcar);
		// Frame passes seconds times timeScale as deltaTime, so at 0.4 Frame(7) advances 2.8 s and
		// Frame(0.5) 0.2 s more, which carries slow motion past three scaled seconds.
		PlayerLoop.Frame(7);
		Assert.Equal(0.4f, Time.timeScale);
		PlayerLoop.Frame(0.5f);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void WheelMeshesFollowTheGround() {
		Scene scene = Scene.Build();
		cardrift car = scene.drift;
		// Lifts the front right wheel to y 2; 0.4 is the ground at 0 plus the 0.4 radius, and 1.8
		// is the lifted wheel's 2 less its 0.2 suspension distance.
		car.fronttireright.transform.position = new Vector3(1, 2, 0);
		PlayerLoop.Frame(0.02f);
		Assert.Equal(0.4f, car.wheelFLTrans.position.y, 0.001f);
		Assert.Equal(1.8f, car.wheelFRTrans.position.y, 0.001f);
	}
}
