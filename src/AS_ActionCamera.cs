using UnityEngine;

/// <summary>
/// The kill camera. While in action its camera is on, it keeps Length + LengthOffset behind the object
/// it follows and looks at ObjectLookAt. ActionBullet and SlowmotionNow count real seconds, so the
/// slowed game does not stretch them. InAction going false ends the action at once, whether its time
/// ran out or a new shot set it.
/// </summary>
public class AS_ActionCamera : MonoBehaviour
{
	public bool InAction
	{
		get { return inAction; }
		set
		{
			inAction = value;
			if (value)
				return;
			Follow = HitTarget = Detected = false;
			LengthOffset = 0;
			SetCamera(false);
		}
	}
	public GameObject ObjectLookAt;
	public GameObject ObjectFollowing;
	public bool Follow;
	public bool HitTarget;
	public bool Detected;
	public float Length = 5;
	public float LengthOffset;
	public float GlideSpeed = 5;

	private bool inAction;
	private Vector3 glideTo;
	private bool gliding;
	private float actionEnd;
	private float slowEnd;

	void Start()
	{
		SetCamera(false);
	}

	/// <summary>
	/// Jumps there, or glides there when smooth.
	/// </summary>
	public void SetPosition(Vector3 position, bool smooth)
	{
		glideTo = position;
		gliding = smooth;
		if (!smooth)
			transform.position = position;
	}

	public void ActionBullet(float seconds)
	{
		InAction = true;
		actionEnd = Time.realtimeSinceStartup + seconds;
		SetCamera(true);
	}

	public void SlowmotionNow(float scale, float seconds)
	{
		Time.timeScale = scale;
		slowEnd = Time.realtimeSinceStartup + seconds;
	}

	void Update()
	{
		if (slowEnd > 0 && Time.realtimeSinceStartup >= slowEnd)
		{
			slowEnd = 0;
			// A pause meanwhile left the time scale at 0, and it stays so.
			if (Time.timeScale > 0)
				Time.timeScale = 1;
		}
		if (InAction && Time.realtimeSinceStartup >= actionEnd)
			InAction = false;
		if (!InAction)
			return;
		if (Follow && ObjectFollowing)
			transform.position = ObjectFollowing.transform.position - ObjectFollowing.transform.forward * (Length + LengthOffset);
		else if (gliding)
			transform.position = Vector3.Lerp(transform.position, glideTo, GlideSpeed * Time.deltaTime);
		if (ObjectLookAt)
			transform.LookAt(ObjectLookAt.transform.position);
	}

	void SetCamera(bool on)
	{
		Camera cam = GetComponent<Camera>();
		if (cam)
			cam.enabled = on;
	}
}
