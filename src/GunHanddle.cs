using UnityEngine;

/// <summary>
/// On the player: holds the gun in use. Unset, it is the first gun among the player's children.
/// </summary>
public class GunHanddle : MonoBehaviour
{
	private Gun currentGun;

	public Gun CurrentGun
	{
		get
		{
			if (!currentGun)
				currentGun = GetComponentInChildren<Gun>();
			return currentGun;
		}
		set { currentGun = value; }
	}
}
