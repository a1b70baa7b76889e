using UnityEngine;

/// <summary>
/// On the player: while enabled, a tap fires the gun in hand. The managers turn it off on pause and at
/// mission end.
/// </summary>
public class TouchController : MonoBehaviour
{
	void Update()
	{
		if (Input.GetMouseButtonDown(0))
			GetComponent<GunHanddle>().CurrentGun.Shoot();
	}
}
