// The host's part, which Unity plays in the game: builds one scene from the real scripts, feeds
// input, sets what the physics would (wheel rpm, velocity, contacts, triggers) and runs frames.
using System;
using UnityEngine;

/// <summary>
/// The stub keeps its scene, time scale and input in statics, so Build clears them with
/// PlayerLoop.Reset and each Build starts from nothing.
/// </summary>
public class Scene {
	public FPSCounter fps;
	public cardrift drift;
	public carcontrolll touchCar;
	public carai ai;
	public WayPoint[] route;

	public static Scene Build() {
		PlayerLoop.Reset();
		Scene scene = new Scene();
		scene.fps = Counter(true);
		// A solid collider at the origin, which the stub's Raycast takes as flat ground at y 0
		// under every wheel.
		new GameObject("Ground").AddComponent<Collider>();
		scene.drift = DriftCar();
		scene.touchCar = Car<carcontrolll>("TouchCar", 10);
		scene.route = new WayPoint[] { Point("WayPointA", 5, 40, true), Point("WayPointB", -5, 60, false), Point("WayPointC", 25, 20, false) };
		// The modulo wraps the last index to 0, so the points form a loop: A to B, B to C, and C
		// back to A.
		for (int i = 0; i < scene.route.Length; i++) {
			scene.route[i].next = scene.route[(i + 1) % scene.route.Length];
		}
		scene.ai = AiCar();
		return scene;
	}

	public static FPSCounter Counter(bool withText) {
		GameObject counter = new GameObject("FPS");
		// The GUIText goes on before the counter because the stub wakes a script as it is added,
		// so the text is already there when the counter wakes; false leaves it out for the
		// missing-text test.
		if (withText) {
			counter.AddComponent<GUIText>();
		}
		return counter.AddComponent<FPSCounter>();
	}

	/// <summary>
	/// Each wheel stands 0.5 above the ground with radius 0.4 and suspension 0.2; the wheel-mesh
	/// test expects heights built from these numbers.
	/// </summary>
	static WheelCollider Wheel(string name, float x) {
		WheelCollider wheel = new GameObject(name).AddComponent<WheelCollider>();
		wheel.radius = 0.4f;
		wheel.suspensionDistance = 0.2f;
		wheel.transform.position = new Vector3(x, 0.5f, 0);
		return wheel;
	}

	/// <summary>
	/// A 100 by 100 pixel square from (left, 0); TouchButtons presses its centre at (left + 50,
	/// 50).
	/// </summary>
	static GUITexture Button(string name, float left) {
		GUITexture button = new GameObject(name).AddComponent<GUITexture>();
		button.pixelInset = new Rect(left, 0, 100, 100);
		return button;
	}

	// cardrift and carcontrolll name their wheels, meshes, buttons and gears alike.
	static T Car<T>(string name, float x) where T : MonoBehaviour, new() {
		GameObject body = new GameObject(name);
		body.AddComponent<Rigidbody>();
		body.AddComponent<AudioSource>();
		// dynamic lets one body set the same-named fields on either script type; the rigidbody and
		// audio source come first, so they exist when the script wakes.
		dynamic car = body.AddComponent<T>();
		car.gearRatio = new int[] { 20, 50, 80 };
		car.fronttireleft = Wheel(name + "FL", x - 1);
		car.fronttireright = Wheel(name + "FR", x + 1);
		car.backtireleft = Wheel(name + "BL", x - 1);
		car.backtireright = Wheel(name + "BR", x + 1);
		car.wheelFLTrans = new GameObject(name + "FLMesh").transform;
		car.wheelFRTrans = new GameObject(name + "FRMesh").transform;
		car.wheelBLTrans = new GameObject(name + "BLMesh").transform;
		car.wheelBRTrans = new GameObject(name + "BRMesh").transform;
		// x 0 puts the drift car's gas, brake, left and right at pixels 0, 100, 200 and 300, and x
		// 10 puts the touch car's at 1000 to 1300, so no touch reaches both cars.
		float left = x * 100;
		car.gasButton = Button(name + "Gas", left);
		car.brakeButton = Button(name + "Brake", left + 100);
		car.goleftside = Button(name + "Left", left + 200);
		car.gorightside = Button(name + "Right", left + 300);
		return car;
	}

	static cardrift DriftCar() {
		new GameObject("ParticleSystem").AddComponent<ParticleSystem>().gameObject.AddComponent<AudioSource>();
		new GameObject("ParticleSystem2").AddComponent<ParticleSystem>();
		cardrift drift = Car<cardrift>("DriftCar", 0);
		drift.showSpeed = new GameObject("Speed").AddComponent<GUIText>();
		drift.handbrakepower = Button("Handbrake", 400);
		drift.slowcar = Button("SlowMotion", 500);
		drift.nos = Button("Nitro", 600);
		return drift;
	}

	// Waypoints are built inactive, so that isStart is set before their Awake.
	static WayPoint Point(string name, float x, float z, bool isStart) {
		GameObject point = new GameObject(name);
		point.SetActive(false);
		point.transform.position = new Vector3(x, 0, z);
		// A trigger, so the stub's Raycast does not take it for ground; the car meets it only
		// through an OnTriggerEnter message.
		point.AddComponent<Collider>().isTrigger = true;
		WayPoint wayPoint = point.AddComponent<WayPoint>();
		wayPoint.isStart = isStart;
		point.SetActive(true);
		return wayPoint;
	}

	static carai AiCar() {
		GameObject body = new GameObject("AiCar");
		body.AddComponent<Rigidbody>();
		carai ai = body.AddComponent<carai>();
		ai.fronttireleft = Wheel("AiCarFL", 19);
		ai.fronttireright = Wheel("AiCarFR", 21);
		ai.backtireleft = Wheel("AiCarBL", 19);
		ai.backtireright = Wheel("AiCarBR", 21);
		// The wheel transforms are the colliders' own, where the other cars have separate meshes;
		// Show reads the AI car's steer from them.
		ai.frontLeftWheel = ai.fronttireleft.transform;
		ai.frontRightWheel = ai.fronttireright.transform;
		ai.backLeftWheel = ai.backtireleft.transform;
		ai.backRightWheel = ai.backtireright.transform;
		return ai;
	}

	// One frame in which a finger begins or ends on each button given.
	public static void TouchButtons(TouchPhase phase, params GUITexture[] buttons) {
		// The touches last for this one 0.02 s frame and are then cleared, so each Began or Ended
		// is seen once; values read right after this call come from that frame.
		Input.touches = Array.ConvertAll(buttons, button => new Touch { phase = phase, position = new Vector2(button.pixelInset.x + 50, 50) });
		PlayerLoop.Frame(0.02f);
		Input.touches = new Touch[0];
	}

	// What the physics tells the AI car when a wheel touches the ground.
	public static void Contact(carai ai, WheelCollider wheel) {
		// SendMessage calls OnCollisionStay on every script of the car, private ones included,
		// since the stub finds messages by name.
		ai.gameObject.SendMessage("OnCollisionStay", new Collision { contacts = new[] { new ContactPoint { thisCollider = wheel } } });
	}

	public static void SetRpm(float rpm, params WheelCollider[] wheels) {
		foreach (WheelCollider wheel in wheels) {
			// rpm is a plain field in the stub, so the value stays until it is set again.
			wheel.rpm = rpm;
		}
	}
}

public static class Program {
	static Scene scene;

	static void Frames(int count) {
		for (int i = 0; i < count; i++) {
			PlayerLoop.Frame(1 / 60f);
		}
	}

	static void Show(string moment) {
		cardrift drift = scene.drift;
		carcontrolll touch = scene.touchCar;
		carai ai = scene.ai;
		Console.WriteLine("-- " + moment);
		Console.WriteLine("   FPS " + scene.fps.guiText.text + ", time scale " + Time.timeScale);
		Console.WriteLine("   drift car: speed " + drift.showSpeed.text + ", torque " + drift.backtireleft.motorTorque + ", steer " + drift.fronttireleft.steerAngle + ", pitch " + drift.audio.pitch.ToString("f2") + ", nitro " + (GameObject.Find("ParticleSystem").particleSystem.enableEmission ? "on" : "off"));
		Console.WriteLine("   touch car: speed " + touch.currentSpeed + ", torque " + touch.backtireleft.motorTorque + ", brake " + touch.backtireleft.brakeTorque + ", steer " + touch.fronttireleft.steerAngle + ", pitch " + touch.audio.pitch.ToString("f2"));
		Console.WriteLine("   AI car: steer " + ai.frontLeftWheel.localEulerAngles.y.ToString("f1") + ", torque " + ai.backtireleft.motorTorque + ", speed " + ai.rigidbody.velocity.magnitude.ToString("f1"));
	}

	public static void Main() {
		scene = Scene.Build();
		Frames(30);
		Show("30 frames at 60 FPS, nothing pressed");

		Input.axes["Vertical"] = 1;
		Input.axes["Horizontal"] = 1;
		scene.drift.rigidbody.velocity = new Vector3(0, 0, 25);
		Scene.SetRpm(500, scene.drift.backtireleft, scene.drift.backtireright);
		Scene.TouchButtons(TouchPhase.Began, scene.touchCar.gasButton, scene.touchCar.gorightside);
		Scene.SetRpm(243, scene.touchCar.backtireleft, scene.touchCar.backtireright);
		Scene.Contact(scene.ai, scene.ai.backtireleft);
		Frames(30);
		Show("drift car: throttle and full right at 25 m/s; touch car: gas and right; AI car on the ground");

		Scene.TouchButtons(TouchPhase.Began, scene.drift.nos, scene.drift.slowcar);
		Scene.TouchButtons(TouchPhase.Ended, scene.drift.nos);
		Frames(30);
		Show("nitro and slow motion pressed (the ended touch also lifts the touch car's buttons)");
		// 480 frames are 8 s before scaling; at the 0.4 scale of slow motion that is 3.2 s, past
		// the three scaled seconds it lasts.
		Frames(480);
		Show("8 s later: nitro and slow motion over");

		// Places the car on WayPointA and delivers the trigger message the physics would send with
		// A's collider.
		scene.ai.transform.position = scene.route[0].transform.position;
		scene.ai.gameObject.SendMessage("OnTriggerEnter", scene.route[0].collider);
		Scene.Contact(scene.ai, scene.ai.backtireleft);
		Frames(1);
		Show("AI car reached " + scene.route[0].gameObject.name + " and heads for " + scene.route[0].next.gameObject.name);
	}
}
