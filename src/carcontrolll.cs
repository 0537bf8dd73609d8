/*
 * Controls the player car. In Update, touch buttons set motor input, rear brake torque and front
 * steer angles, and the wheel meshes spin and turn to match their colliders. FixedUpdate applies
 * rear motor torque within speed limits and then the S-key handbrake, which brakes the front
 * wheels and lowers rear friction stiffness. Start must call SetValues before any Handbrake call
 * so that the normal stiffness can be restored. Engine pitch follows the current speed within a
 * gearRatio band.
 */
using UnityEngine;
using System;

[System.Serializable]
public class carcontrolll : MonoBehaviour {
	public carcontrolll() {
		lowestSteerAtSpeed = 50;
		lowSpeedSteerAngel = 10;
		highSpeedSteerAngel = 1;
		topSpeed = 150;
		maxReverseSpeed = 50;
		maxTorque = 50;
		decellaration = 30;
		maxBrakeTorque = 100;
		brakePower = 46;
	}

	public WheelCollider backtireleft;
	public WheelCollider backtireright;
	public WheelCollider fronttireleft;
	public WheelCollider fronttireright;
	public Transform wheelFLTrans;
	public Transform wheelFRTrans;
	public Transform wheelBLTrans;
	public Transform wheelBRTrans;
	public float lowestSteerAtSpeed;
	public float lowSpeedSteerAngel;
	public float highSpeedSteerAngel;
	public float currentSpeed;
	public float topSpeed;
	public float maxReverseSpeed;
	public float maxTorque;
	public float decellaration;
	public Vector3 eulerTest;
	public bool braked;
	public float maxBrakeTorque;
	private float mySidewayFriction;
	private float myForwardFriction;
	private float slipSidewayFriction;
	private float slipForwardFriction;
	public int[] gearRatio;
	public AudioSource movingsound;
	public GUITexture gasButton;
	public GUITexture brakeButton;
	public GUITexture goleftside;
	public GUITexture gorightside;
	public int motorInputTouch;
	public float brakePower;

	public virtual void Awake() {
	}

	public virtual void Start() {
		// Lowers the center of mass by 0.57 and moves it 0.3 forward from its current value.
		this.rigidbody.centerOfMass = (this.rigidbody.centerOfMass + new Vector3(0, -0.57f, 0.3f));
		SetValues();
	}

	public virtual void SetValues() {
		// The right rear wheel's stiffness is stored as the normal value for both rear wheels, and
		// SetSlip restores it when the handbrake is released.
		myForwardFriction = backtireright.forwardFriction.stiffness;
		mySidewayFriction = backtireright.sidewaysFriction.stiffness;
		slipForwardFriction = 0.04f;
		slipSidewayFriction = 0.08f;
	}

	public virtual void FixedUpdate() {
		// Handbrake runs last, so its zero motor torque overrides whatever Controle set during the
		// same step.
		Controle();
		Handbrake();
	}

	public virtual void Update() {
		foreach (Touch touch in Input.touches) {
			// Each button reacts to a touch starting inside its area and to any touch ending, so
			// lifting any finger releases gas, brake and steering.
			if (touch.phase == TouchPhase.Began && gasButton.HitTest(touch.position)) {
				motorInputTouch = 1;
			}
			else if (touch.phase == TouchPhase.Ended && (System.Object)(gasButton) != null) {
				motorInputTouch = 0;
			}
			if (touch.phase == TouchPhase.Began && brakeButton.HitTest(touch.position)) {
				// The brake button acts on the rear wheels, while the handbrake acts on the front
				// wheels.
				brakePower = 46;
				backtireleft.brakeTorque = brakePower;
				backtireright.brakeTorque = brakePower;
			}
			else if (touch.phase == TouchPhase.Ended && (System.Object)(brakeButton) != null) {
				brakePower = 0;
				backtireleft.brakeTorque = brakePower;
				backtireright.brakeTorque = brakePower;
			}
			if (touch.phase == TouchPhase.Began && goleftside.HitTest(touch.position)) {
				fronttireright.steerAngle = -15;
				fronttireleft.steerAngle = -15;
			}
			else if (touch.phase == TouchPhase.Ended && (System.Object)(goleftside) != null) {
				fronttireright.steerAngle = 0;
				fronttireleft.steerAngle = 0;
			}
			if (touch.phase == TouchPhase.Began && gorightside.HitTest(touch.position)) {
				fronttireright.steerAngle = 15;
				fronttireleft.steerAngle = 15;
			}
			else if (touch.phase == TouchPhase.Ended && (System.Object)(gorightside) != null) {
				fronttireright.steerAngle = 0;
				fronttireleft.steerAngle = 0;
			}
		}
		// rpm over 60 gives revolutions per second; times 360 and deltaTime it gives this frame's
		// spin in degrees, e.g. 120 rpm over 0.02 s is 14.4 degrees.
		wheelFLTrans.Rotate((this.fronttireleft.rpm / 60) * 360 * Time.deltaTime, 0, 0);
		wheelFRTrans.Rotate((this.fronttireright.rpm / 60) * 360 * Time.deltaTime, 0, 0);
		wheelBLTrans.Rotate((this.backtireleft.rpm / 60) * 360 * Time.deltaTime, 0, 0);
		wheelBRTrans.Rotate((this.backtireright.rpm / 60) * 360 * Time.deltaTime, 0, 0);
		Vector3 frontLeftAngles = this.wheelFLTrans.localEulerAngles;
		frontLeftAngles.y = (this.fronttireleft.steerAngle - this.wheelFLTrans.localEulerAngles.z);
		wheelFLTrans.localEulerAngles = frontLeftAngles;
		Vector3 frontRightAngles = this.wheelFRTrans.localEulerAngles;
		frontRightAngles.y = (this.fronttireright.steerAngle - this.wheelFRTrans.localEulerAngles.z);
		wheelFRTrans.localEulerAngles = frontRightAngles;
		eulerTest = wheelFLTrans.localEulerAngles;
		EngineSound();
	}

	public virtual void Controle() {
		float speedFactor = this.rigidbody.velocity.magnitude / lowestSteerAtSpeed;
		float steerAngel = Mathf.Lerp(lowSpeedSteerAngel, highSpeedSteerAngel, speedFactor);
		steerAngel *= Input.GetAxis("Horizontal");
		steerAngel *= Input.GetAxis("Horizontal");
		// Multiplies 6, the rear-left radius and rpm, then 60, then divides by 1000; radius 0.5
		// and 100 rpm give 18 after rounding, and negative rpm gives a negative speed.
		currentSpeed = (((((2 * 3) * this.backtireleft.radius) * this.backtireleft.rpm) * 60) / 1000);
		currentSpeed = Mathf.Round(currentSpeed);
		// Torque is applied only while speed is at most topSpeed, above minus maxReverseSpeed and
		// the handbrake is off; with touch input at 1 it equals maxTorque.
		if (!(currentSpeed > topSpeed) && !(currentSpeed <= -maxReverseSpeed) && !(braked)) {
			this.backtireright.motorTorque = (maxTorque * this.motorInputTouch);
			this.backtireleft.motorTorque = (maxTorque * this.motorInputTouch);
		}
		else {
			this.backtireright.motorTorque = 0;
			this.backtireleft.motorTorque = 0;
		}
	}

	public virtual void Handbrake() {
		if (Input.GetKey(KeyCode.S)) {
			braked = true;
		}
		else {
			braked = false;
		}
		if (braked) {
			fronttireleft.brakeTorque = maxBrakeTorque;
			fronttireright.brakeTorque = maxBrakeTorque;
			this.backtireright.motorTorque = 0;
			this.backtireleft.motorTorque = 0;
			// Above 1 unit per second the rear wheels get the low slip stiffness; at or below it
			// stiffness 1 is used instead.
			if (!(this.rigidbody.velocity.magnitude <= 1)) {
				SetSlip(slipForwardFriction, slipSidewayFriction);
			}
			else {
				SetSlip(1, 1);
			}
		}
		else {
			fronttireleft.brakeTorque = 0;
			fronttireright.brakeTorque = 0;
			SetSlip(myForwardFriction, mySidewayFriction);
		}
	}

	public virtual void SetSlip(float currentForwardFriction, float currentSidewayFriction) {
		// WheelFrictionCurve is a struct, so each curve is copied, changed and assigned back;
		// changing only the copy would leave the collider unchanged.
		WheelFrictionCurve rightForward = this.backtireright.forwardFriction;
		rightForward.stiffness = currentForwardFriction;
		this.backtireright.forwardFriction = rightForward;
		WheelFrictionCurve leftForward = this.backtireleft.forwardFriction;
		leftForward.stiffness = currentForwardFriction;
		this.backtireleft.forwardFriction = leftForward;
		WheelFrictionCurve rightSideways = this.backtireright.sidewaysFriction;
		rightSideways.stiffness = currentSidewayFriction;
		this.backtireright.sidewaysFriction = rightSideways;
		WheelFrictionCurve leftSideways = this.backtireleft.sidewaysFriction;
		leftSideways.stiffness = currentSidewayFriction;
		this.backtireleft.sidewaysFriction = leftSideways;
	}

	public virtual void EngineSound() {
		int i = 0;
		// Stops at the first gear value above the current speed; if none is above it, i ends at
		// the length and is clamped to the last entry.
		for (; i < this.gearRatio.Length; i++) {
			if (this.gearRatio[i] > this.currentSpeed) {
				break;
			}
		}
		if (i >= this.gearRatio.Length && this.gearRatio.Length > 0) {
			i = this.gearRatio.Length - 1;
		}
		float minRatio = 0;
		float maxRatio = 0;
		if (i == 0) {
			minRatio = 0;
		}
		else {
			minRatio = this.gearRatio[i - 1];
		}
		maxRatio = this.gearRatio[i];
		// Maps speed inside the band to 0 through 1, plus 0.3. With gearRatio 20, 40, 60 and speed
		// 30, i is 1 and the pitch is (30-20)/20+0.3 = 0.8. At speed 70 the last band gives
		// (70-40)/20+0.3 = 1.8.
		float enginePitch = ((this.currentSpeed - minRatio) / (maxRatio - minRatio)) + 0.3f;
		this.audio.pitch = enginePitch;
	}

	public virtual void Main() {
	}
}
