/*
 * Enums naming the mouse rotation axes and the gun kinds.
 */
using UnityEngine;

namespace BornToKillandShot{
	public enum RotationAxes
	{
		MouseXAndY = 0,
		MouseX = 1,
		MouseY = 2	
	}
	enum gunType { MACHINE_GUN,GRENADE_LAUNCHER,SHOTGUN,KNIFE }; // Guns

}// namespace
