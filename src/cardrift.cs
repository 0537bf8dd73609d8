/*
 * Drives a four-wheeled car on Unity WheelColliders from the keyboard or from on-screen touch
 * buttons, and keeps the visible wheel meshes in step with the colliders. Each Update reads input
 * into steer, move and brakeon, runs the timed nitro boost and slow motion, handles touches,
 * spins, steers and places the wheel meshes, then sets front grip and engine pitch from
 * currentSpeed. Each FixedUpdate, Controle turns that input into steer angle and rear motor torque
 * and recomputes currentSpeed, then Handbrake applies front braking and changes rear grip for
 * drifting. The stiffness read in Start is the baseline grip the friction setters restore.
 */
using UnityEngine;
using System;


public class cardrift : MonoBehaviour
{
	public GUIText showSpeed;
	public WheelCollider backtireleft;
	public WheelCollider backtireright;
	public WheelCollider fronttireleft;
	public WheelCollider fronttireright;
	
	public Transform wheelFLTrans;
	public Transform wheelFRTrans;
	public Transform wheelBLTrans;
	public Transform wheelBRTrans;

	/// <summary>
	/// Speed at which steering reaches its smallest angle; Controle divides the rigidbody speed by
	/// this value to get a 0..1 blend factor.
	/// </summary>
	public float lowestSteerAtSpeed = 50; 
	public float lowSpeedSteerAngel = 10; 
	public float highSpeedSteerAngel = 1;
	/// <summary>
	/// Rounded speedometer value computed in Controle from the rear-left wheel rpm; it is negative
	/// when the wheel turns backwards.
	/// </summary>
	public float currentSpeed;
	public float topSpeed = 150;
	public float maxReverseSpeed = 50 ;
	public float maxTorque = 50;
	public float decellaration = 30;
	public Vector3 eulerTest;

	public bool braked;
	public float maxBrakeTorque = 100;
	private float mySidewayFriction;
	private float myForwardFriction ;
	private float backForwardFriction ;
	private float backSidewayFriction ;
	private float slipSidewayFriction ;
	private float slipForwardFriction;
	/// <summary>
	/// Speed limits of the gears used only for engine pitch; EngineSound needs at least one entry.
	/// </summary>
	public int[] gearRatio;

	
	private Transform carTransform;
	private Rigidbody carRigidBody;
	private float carMass;

//Variables needed for touch buttons gas, brake, left and right stearing
	public GUITexture gasButton;
	public GUITexture brakeButton;
	public GUITexture goleftside;
	public GUITexture gorightside;
	public GUITexture handbrakepower;
	public GUITexture slowcar;
	public GUITexture nos;

	public bool t = true;
	public int slower;
	public int move;
	public int steer;
	public int ebrakepower;
	public int motorInputTouch;
	public int steeringtouch;
	public int brakedirection;
	public float brakePower = 46;
	/// <summary>
	/// Holds a boxed int from the touch handbrake or a boxed bool from the space key; Handbrake
	/// reads either one through Convert.ToBoolean.
	/// </summary>
	public object brakeon;

	public float myTiming = 3f;
	public float myTimer = 3f;
	public bool slow = false;
	public int nosact;
	public bool nosing = false;


	
	void Awake()
	{
		// Both boost particle systems are found by name, so scene objects named ParticleSystem and
		// ParticleSystem2 must exist; emission starts off and only the boost in Update turns it
		// on.
		GameObject.Find("ParticleSystem").particleSystem.enableEmission = false;
		GameObject.Find("ParticleSystem2").particleSystem.enableEmission = false;

	}
	
	void  Start()
	{

		slow = false;
		Initialize();
		SetValues();
	}

	void Initialize()
	{
		carTransform 	= transform;
		carRigidBody 	= rigidbody;
		carMass = rigidbody.mass;
		// Center of mass is in local space, so this moves it 0.57 down and 0.3 forward from where
		// the colliders put it.
		rigidbody.centerOfMass 	+= new Vector3(0, -0.57f, 0.3f);
	
		
	}

	void  SetValues()
	{
		// The rear-right wheel's stiffness becomes the normal grip for all four wheels, since
		// ReverseSlip also restores the front wheels to these values.
		myForwardFriction = backtireright.forwardFriction.stiffness;
		mySidewayFriction = backtireright.sidewaysFriction.stiffness;
		slipForwardFriction = 0.05f;
		slipSidewayFriction = 0.05f;

	}

	void  FixedUpdate()
	{
		// Controle reads braked before Handbrake updates it, so torque uses the brake state from
		// the previous physics step; Handbrake then zeroes rear torque itself when braking.
		Controle();
		Handbrake();
	}

	void checkInput()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) 
		{
			steer = steeringtouch;
			move = motorInputTouch;
			brakeon = ebrakepower;
		} 
		else 
		{

			// Casting the axis to int truncates, so a partly pressed axis such as 0.7 gives 0 and
			// only a full press gives -1 or 1.
			steer = (int)Input.GetAxis("Horizontal");
			move = (int)Input.GetAxis("Vertical");
			brakeon = Input.GetKey("space");
		
		}

	}

	void Update()
	{
	
		checkInput();
		WheelPosition();
		showSpeed.guiText.text = "" + currentSpeed;
		// While the boost button is held nosact stays 1, so the boost is re-armed each frame and
		// starts again right after its timer resets.
		if(nosact == 1) nosing = true;
		if(nosing == true)
		{
			// Boost lasts while myTiming counts down from 3, raising motor torque from 50 to 80
			// and turning on the particles and their audio.
			myTiming -= Time.deltaTime;
			maxTorque = 80;
			GameObject.Find("ParticleSystem").particleSystem.enableEmission = true;
			GameObject.Find("ParticleSystem2").particleSystem.enableEmission = true;
			((AudioSource)GameObject.Find("ParticleSystem").GetComponent(typeof(AudioSource))).enabled = true;
		}
		
		if(myTiming <=0)
		{

			nosing = false;
			maxTorque = 50;
			GameObject.Find("ParticleSystem").particleSystem.enableEmission = false;
			GameObject.Find("ParticleSystem2").particleSystem.enableEmission = false;
			((AudioSource)GameObject.Find("ParticleSystem").GetComponent(typeof(AudioSource))).enabled = false;
			myTiming = 3f;
		}

		if(slower == 1) slow = true;
		if(slow == true)
		{
			// Time.deltaTime is scaled by timeScale, so at 0.4 the 3 second timer takes 3 / 0.4 =
			// 7.5 real seconds to run out.
			myTimer -= Time.deltaTime;
			Time.timeScale = 0.4f;
		}
		
		if(myTimer <= 0)
		{
			slow = false;
			Time.timeScale = 1f;
			myTimer = 3f;
		}	


		// A button flag is set only by a touch that begins inside it, but the Ended branch runs
		// for any touch ending anywhere, so lifting any finger clears every flag.
		foreach(Touch touch in Input.touches)
		{

			if(touch.phase == TouchPhase.Began && nos.HitTest(touch.position))
			{
				nosact = 1;
			}
			else if(touch.phase == TouchPhase.Ended && nos != null)
			{
				nosact = 0;
			}

			if(touch.phase == TouchPhase.Began && slowcar.HitTest(touch.position))
			{
				slower = 1;
			}
			else if(touch.phase == TouchPhase.Ended && slowcar != null)
			{
				slower = 0;
			}

			
			if(touch.phase == TouchPhase.Began && handbrakepower.HitTest(touch.position))
			{
				ebrakepower = 1;
			}
			else if(touch.phase == TouchPhase.Ended && handbrakepower != null)
			{
				ebrakepower = 0;
			}


			if(touch.phase == TouchPhase.Began && gasButton.HitTest(touch.position))
			{
				motorInputTouch = 1;
			}
			else if(touch.phase == TouchPhase.Ended && gasButton != null)
			{
				motorInputTouch = 0;
			}



			// Braking at speed puts 50 torque on the rear wheels; at zero or negative speed it
			// sets no brake torque and sets motor input to -1, so holding brake reverses the car.
			if(touch.phase == TouchPhase.Began && brakeButton.HitTest(touch.position))
			{
				brakePower = 50;

				if(currentSpeed <= 0) 
				{
					brakePower =0;
					motorInputTouch = -1;
				}
				backtireleft.brakeTorque = brakePower;
				backtireright.brakeTorque = brakePower;
			}
			else if(touch.phase == TouchPhase.Ended && brakeButton != null)
			{
				motorInputTouch = 0;		
				brakePower =0;	
				backtireleft.brakeTorque = brakePower;
				backtireright.brakeTorque = brakePower;
			}



			if(touch.phase == TouchPhase.Began && goleftside.HitTest(touch.position)){
				steeringtouch = -1;
			}
			else if(touch.phase == TouchPhase.Ended && goleftside != null)
			{
				steeringtouch = 0;
			}



			if(touch.phase == TouchPhase.Began && gorightside.HitTest(touch.position)){
				steeringtouch = 1;
			}
			else if(touch.phase == TouchPhase.Ended && gorightside != null)
			{
				steeringtouch = 0;
			}


		
		}

		// rpm / 60 * 360 gives degrees per second, times the frame time; at 120 rpm and a frame of
		// 0.02 s the mesh turns 14.4 degrees.
		wheelFLTrans.Rotate (fronttireleft.rpm/60*360*Time.deltaTime,0,0);
		wheelFRTrans.Rotate (fronttireright.rpm/60*360*Time.deltaTime,0,0);
		wheelBLTrans.Rotate (backtireleft.rpm/60*360*Time.deltaTime,0,0);
		wheelBRTrans.Rotate (backtireright.rpm/60*360*Time.deltaTime,0,0);

		// Subtracts the mesh's z angle from the collider's steer angle and writes the result as
		// the y angle, keeping the spin angle set above.
		float yRotationLeftWheel = fronttireleft.steerAngle - wheelFLTrans.localEulerAngles.z;
		Vector3 leftWheelEuler = wheelFLTrans.localEulerAngles;
		leftWheelEuler.y = yRotationLeftWheel;
		wheelFLTrans.localEulerAngles = leftWheelEuler;
		float yRotationRightWheel = fronttireright.steerAngle - wheelFRTrans.localEulerAngles.z;
		Vector3 rightWheelEuler = wheelFRTrans.localEulerAngles;
		rightWheelEuler.y = yRotationRightWheel;
		wheelFRTrans.localEulerAngles = rightWheelEuler;
		eulerTest = wheelFLTrans.localEulerAngles;
		ReverseSlip();
		EngineSound();
	}
	
	void Controle()
	{
		// Mathf.Lerp clamps the factor to 0..1; at 25 m/s the factor is 0.5 and the angle is 10 +
		// (1 - 10) * 0.5 = 5.5, and above 50 m/s it stays 1.
		float speedFactor = rigidbody.velocity.magnitude/lowestSteerAtSpeed;

		float currentSteerAngle = Mathf.Lerp(lowSpeedSteerAngel, highSpeedSteerAngel, speedFactor);
		currentSteerAngle *= steer;
		fronttireright.steerAngle = currentSteerAngle;
		fronttireleft.steerAngle = currentSteerAngle;
		// 6*radius*rpm*60/1000 it is formula to speedometer
		currentSpeed = 6*backtireleft.radius*backtireleft.rpm*60/1000;
		currentSpeed = Mathf.Round(currentSpeed);
	
		// Torque is applied only between -maxReverseSpeed and topSpeed and without the handbrake;
		// outside that range both rear wheels coast with zero torque.
		if(currentSpeed <= topSpeed && currentSpeed > -maxReverseSpeed && !braked)
		{
			backtireright.motorTorque = maxTorque* move;
			backtireleft.motorTorque = maxTorque* move;
		}
		else
		{
			backtireright.motorTorque =0;
			backtireleft.motorTorque = 0;
		}
	}

	void  WheelPosition()
	{

		// For each wheel a ray is cast down from the collider over radius plus suspension travel;
		// on a hit the mesh center sits one radius above the hit point, otherwise it hangs at full
		// suspension extension.
		RaycastHit hit = new RaycastHit();
		Vector3 tirePosition = new Vector3();
		
		//frontTL
		if(Physics.Raycast(fronttireleft.transform.position, -fronttireleft.transform.up, out hit,  fronttireleft.radius + fronttireleft.suspensionDistance))
		{
			tirePosition = hit.point + fronttireleft.transform.up * fronttireleft.radius;
		}
		else
		{
			tirePosition = fronttireleft.transform.position - fronttireleft.transform.up * fronttireleft.suspensionDistance;
		}
		wheelFLTrans.position = tirePosition;
		
		//frontTR
		if(Physics.Raycast(fronttireright.transform.position, -fronttireright.transform.up, out hit,  fronttireright.radius + fronttireright.suspensionDistance))
		{
			tirePosition = hit.point + fronttireright.transform.up * fronttireright.radius;
		}
		else
		{
			tirePosition = fronttireright.transform.position - fronttireright.transform.up * fronttireright.suspensionDistance;;
		}
		wheelFRTrans.position = tirePosition;
		
		//rearTL
		if(Physics.Raycast(backtireleft.transform.position, -backtireleft.transform.up, out hit,  backtireleft.radius + backtireleft.suspensionDistance))
		{
			tirePosition = hit.point + backtireleft.transform.up * backtireleft.radius;
		}
		else
		{
			tirePosition = backtireleft.transform.position - backtireleft.transform.up * backtireleft.suspensionDistance;
		}
		wheelBLTrans.position = tirePosition;
		
		//rearTR
		if(Physics.Raycast(backtireright.transform.position, -backtireright.transform.up, out hit,  backtireright.radius + backtireright.suspensionDistance))
		{
			tirePosition = hit.point + backtireright.transform.up * backtireright.radius;;
		}
		else
		{
			tirePosition = backtireright.transform.position - backtireright.transform.up * backtireright.suspensionDistance;
		}
		wheelBRTrans.position = tirePosition;
		
	}

	void  Handbrake()
	{	
		//hit space key to handbrake
		if(Convert.ToBoolean(brakeon)) braked = true;
				else braked = false;
		// Above speed 1 the rear stiffness drops to 0.05 so the rear slides out; when reversing
		// the rear is set to stiffness 1; between 0 and 1 only rear grip is set and the front
		// brake torque is left as it was.
		if(braked)
			if( currentSpeed > 1 )
			{
					fronttireleft.brakeTorque 	= maxBrakeTorque;
					fronttireright.brakeTorque 	= maxBrakeTorque;
					backtireright.motorTorque 	= 0;
					backtireleft.motorTorque 	= 0;
					SetRearSlip(slipForwardFriction, slipSidewayFriction);
			}
			else
				if( currentSpeed <  0 )
				{
					fronttireleft.brakeTorque = maxBrakeTorque;
					fronttireright.brakeTorque = maxBrakeTorque;
					backtireright.motorTorque = 0;
					backtireleft.motorTorque = 0;
					SetRearSlip(1, 1);				
				}
				else
				{
					SetRearSlip(1, 1);
				}
		else
			{
				// Releasing the handbrake clears front brake torque and restores rear grip to the
				// values recorded in SetValues.
				fronttireleft.brakeTorque = 0;
				fronttireright.brakeTorque = 0;
				SetRearSlip(myForwardFriction, mySidewayFriction);
			}
	}

	void  ReverseSlip()
	{		
		// When reversing, the front wheels also drop to 0.05 stiffness; otherwise they return to
		// the normal grip.
		if(currentSpeed < 0 )
			SetFrontSlip(slipForwardFriction, slipSidewayFriction);
		else
			SetFrontSlip(myForwardFriction, mySidewayFriction);	
	}
	

	/// <summary>
	/// Sets the same rear-wheel stiffness as SetRearSlip.
	/// </summary>
	void  SetSlip(float currentForwardFriction, float currentSidewayFriction)
	{
		// WheelFrictionCurve is a struct, so each curve is copied, changed and assigned back;
		// changing the copy alone would not affect the wheel.
		WheelFrictionCurve rightForward = backtireright.forwardFriction;
		rightForward.stiffness = currentForwardFriction;
		backtireright.forwardFriction = rightForward;
		WheelFrictionCurve leftForward = backtireleft.forwardFriction;
		leftForward.stiffness = currentForwardFriction;
		backtireleft.forwardFriction = leftForward;
		WheelFrictionCurve rightSideways = backtireright.sidewaysFriction;
		rightSideways.stiffness = currentSidewayFriction;
		backtireright.sidewaysFriction = rightSideways;
		WheelFrictionCurve leftSideways = backtireleft.sidewaysFriction;
		leftSideways.stiffness = currentSidewayFriction;
		backtireleft.sidewaysFriction = leftSideways;
	}

	void  SetRearSlip(float currentForwardFriction, float currentSidewayFriction)
	{
		WheelFrictionCurve rightForward = backtireright.forwardFriction;
		rightForward.stiffness = currentForwardFriction;
		backtireright.forwardFriction = rightForward;
		WheelFrictionCurve leftForward = backtireleft.forwardFriction;
		leftForward.stiffness = currentForwardFriction;
		backtireleft.forwardFriction = leftForward;
		
		WheelFrictionCurve rightSideways = backtireright.sidewaysFriction;
		rightSideways.stiffness = currentSidewayFriction;
		backtireright.sidewaysFriction = rightSideways;
		
		WheelFrictionCurve leftSideways = backtireleft.sidewaysFriction;
		leftSideways.stiffness = currentSidewayFriction;
		backtireleft.sidewaysFriction = leftSideways;
	}

	void  SetFrontSlip(float currentForwardFriction, float currentSidewayFriction)
	{
		WheelFrictionCurve rightForward = fronttireright.forwardFriction;
		rightForward.stiffness = currentForwardFriction;
		fronttireright.forwardFriction = rightForward;
		WheelFrictionCurve leftForward = fronttireleft.forwardFriction;
		leftForward.stiffness = currentForwardFriction;
		fronttireleft.forwardFriction = leftForward;
		
		WheelFrictionCurve rightSideways = fronttireright.sidewaysFriction;
		rightSideways.stiffness = currentSidewayFriction;
		fronttireright.sidewaysFriction = rightSideways;
        
		WheelFrictionCurve leftSideways = fronttireleft.sidewaysFriction;
		leftSideways.stiffness = currentSidewayFriction;
		fronttireleft.sidewaysFriction = leftSideways;
	}

	void  EngineSound()
	{
		int i = 0;
		// gearRatio must be ascending; i becomes the first gear whose limit is above the speed, and
		// past the last limit the last gear is kept.
		for (; i < gearRatio.Length; i++)
		if (gearRatio[i] > currentSpeed) 
		{
			break;
		}
		if (i >= gearRatio.Length && gearRatio.Length > 0) i = gearRatio.Length - 1;
		
		float gearMinValue=0;
		float gearMaxValue =0;
		// The band starts at the previous gear's limit, or 0 for the first gear.
		if( i == 0 ) gearMinValue = 0; else gearMinValue = gearRatio[i-1];
		gearMaxValue = gearRatio[i];
		// With gears {40, 80, 120} and speed 60 the band is 40..80, so pitch is 20 / 40 + 0.3 =
		// 0.8; at speed 150 the last band 80..120 is kept and pitch rises to 2.05.
		float enginePitch = ((currentSpeed - gearMinValue) / (gearMaxValue-gearMinValue))+0.3f; 
		audio.pitch = enginePitch;
	}

}	
