/*
 * Static helpers shared by the game scripts: startup of localization and saved preferences,
 * reading one pointer from touch or mouse, measuring the combined render bounds of a tile,
 * predicting where the cow will be at a given x, and physics helpers that keep a rigidbody
 * upright, damp its velocity or push it toward a target speed. The only state is the time of the
 * last input read and two tuning values for the stabilizer. frictioner scales by
 * Time.fixedDeltaTime and the other force helpers use ForceMode.Force, so they suit calls made
 * once per physics step.
 */
using UnityEngine;

public static class StaticData
{
	
	/// <summary>
	/// Time of the previous getScreenInput call. It is shared by every caller, so each call
	/// measures from whichever caller came last.
	/// </summary>
	private static float lastTime = Time.time;
	
	/// <summary>
	/// km/h to m/s.
	/// </summary>
	public const float KM2M = 1f / 3.6f;
	
	/// <summary>
	/// Torque gain per unit of tilt in stabilizer; stabilizeFriction is the gain of the damping
	/// torque against spin about z.
	/// </summary>
	public static float stabilizeForce = 300;
	public static float stabilizeFriction = 8;
	
	public static void iniStaticData ()
    {
		Localize.Start();
		ApplicationPrefs.init();
    }

	/// <summary>
	/// The first touch, else the left mouse button. deltaTime is the time since the previous call.
	/// </summary>
	public static void getScreenInput (out bool pressed, out Vector3 position, out float deltaTime)
	{
		// Any touch wins over the mouse, and only the first touch counts. It reads as pressed in
		// every phase except Ended and Canceled, so Began, Moved and Stationary all count.
		if (Input.touchCount > 0) {
			Touch touch = Input.touches [0];
			pressed = touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled;
			position = touch.position;
		} else {
			pressed = Input.GetMouseButton (0);
			position = Input.mousePosition;
		}
		// Time.time is constant within a frame, so a second call in the same frame returns 0.
		deltaTime = Time.time - lastTime;
		lastTime = Time.time;
	}

	public static Bounds getTileBounds (Transform tileInstance)
    {
		// Merges the world-space bounds of the renderers on the tile and its active children. With
		// none found, the result is a zero-size box at the origin.
		Renderer[] childRenderers = tileInstance.GetComponentsInChildren< Renderer > ();
		Bounds combBounds;
		
		if(childRenderers != null && childRenderers.Length > 0)
		{
			combBounds = childRenderers[0].bounds;
			for (int i = 1; i < childRenderers.Length; i++) 
			{
			    combBounds.Encapsulate(childRenderers[i].bounds);
			} 
		}else{
			combBounds = new Bounds(Vector3.zero, Vector3.zero);
		}
		
		return combBounds;
		
	}

	/// <summary>
	/// Extrapolates the cow's position and velocity to the moment its x reaches posX: t = (posX -
	/// x) / vx, displacement = v*t, plus 0.5*g*t*t when gravity is set. Example: cow at x 0 moving
	/// (10, 5, 0) with posX 20 gives t 2, and with gravity (0, -9.81, 0) direction is (20, 10 -
	/// 19.62, 0) = (20, -9.62, 0). The displacement also comes back through direction.
	/// </summary>
	public static Vector3 predictCowPosition (float posX, out Vector3 direction, bool gravity)
	{
		
		Vector3 cowPosition = CowScript.Position;
		Vector3 cowVelocity = CowScript.Velocity;
		
		if (cowVelocity.magnitude > 0) {
			
			// Destino
			float distX = posX - cowPosition.x;
			float time = distX / cowVelocity.x; //Time when Destination X is reached
			if (gravity) {
				direction = cowVelocity * time + 0.5f * Physics.gravity * time * time;
			} else {
				direction = cowVelocity * time;
			}	
		} else {
			// A still cow gives zero displacement, so its current position is returned.
			direction = Vector3.zero;
		}
		
		Vector3 futureCowPosition = cowPosition + direction;
		
		return futureCowPosition;
	}

	public static void stabilizer (Rigidbody rb)
	{
		// The z of this cross product equals the body's up.x. A lean with up pointing toward +x
		// gives positive torque about z, which turns up back toward -x, so only roll about z is
		// corrected.
		Vector3 vnormal = Vector3.Cross (rb.transform.up, Vector3.up);			
		float torqueFactor = vnormal.z;
		
		
		torqueFactor *= stabilizeForce;
		
		rb.AddTorque (Vector3.forward * torqueFactor, ForceMode.Force);
		
		// The second torque opposes the current spin about z, so together the two act like a
		// damped spring.
		torqueFactor = rb.angularVelocity.z;
		torqueFactor *= -stabilizeFriction;
		
		rb.AddTorque (Vector3.forward * torqueFactor, ForceMode.Force);
	}

	/// <summary>
	/// Kinematic bodies are left alone. Y mode only slows downward motion; XY scales the whole
	/// velocity. Each call keeps the factor 1 - fricc*fixedDeltaTime, e.g. fricc 5 with a 0.02 s
	/// step keeps 90%.
	/// </summary>
	public static void frictioner (Rigidbody rb, FRICTIONMODE mode, float fricc, float vMax)
	{
		if (rb.isKinematic) {
			return;
		}
		Vector3 vel;
		
		switch (mode) {
		case FRICTIONMODE.NONE:
			break;
		case FRICTIONMODE.Y:
			vel = rb.velocity;
			if (vel.y < 0) {
				vel.y = vel.y * (1 - fricc * Time.fixedDeltaTime);
				rb.velocity = vel;
			}
			break;
		case FRICTIONMODE.XY:
			vel = rb.velocity * (1 - fricc * Time.fixedDeltaTime);
			rb.velocity = vel;
			break;
		}
	}

	/// <summary>
	/// Drives x and y separately toward the target speed dir*vMax. An axis gets force only while
	/// below its target, scaled by the missing share of the target and capped at acc. Example:
	/// target x 10 with velocity 4 gives a gap of 6, so force 0.6*acc.
	/// </summary>
	public static void motor (Rigidbody rb, Vector3 dir, float vMax, float acc, float preserveHorizontal)
	{
		
		Vector3 signo = dir * vMax;
		
		// preserveHorizontal only ever raises the x target, e.g. 2 becomes 5 when
		// preserveHorizontal is 5.
		if (preserveHorizontal > signo.x)
			signo.x = preserveHorizontal;
		
		float vIdx = signo.x - rb.velocity.x;
		// A target of about zero skips the axis, which also keeps the division below away from
		// zero.
		if (Mathf.Abs (signo.x) > Mathf.Epsilon) {
			if (vIdx > 0) {
				if (vIdx > signo.x) {
					vIdx = signo.x;
				}
				float accelerationFact = acc * vIdx / signo.x;
				rb.AddForce (Vector3.right * accelerationFact, ForceMode.Force);
			}
		}
		

		vIdx = signo.y - rb.velocity.y;
		if (Mathf.Abs (signo.y) > Mathf.Epsilon) {
			if (vIdx > 0) {
				if (vIdx > signo.y) {
					vIdx = signo.y;
				}
				float accelerationFact = acc * vIdx / signo.y;
				rb.AddForce (Vector3.up * accelerationFact, ForceMode.Force);
			}
		}
	}
}
