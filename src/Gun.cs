using UnityEngine;

/// <summary>
/// The rifle in the player's hands. Shoot fires its bullet from the main camera where it looks, hands the
/// bullet the gun's kill-camera preset and starts the enemies; Zoom toggles the scope.
/// </summary>
public class Gun : MonoBehaviour
{
	public GameObject Bullet;
	public float ZoomFieldOfView = 20f;
	public bool Zooming;

	private float normalFieldOfView;

	public void Zoom()
	{
		Camera view = Camera.main;
		if (!Zooming)
		{
			normalFieldOfView = view.fieldOfView;
			view.fieldOfView = ZoomFieldOfView;
		}
		else
		{
			view.fieldOfView = normalFieldOfView;
		}
		Zooming = !Zooming;
	}

	public void Shoot()
	{
		if (!enabled || !gameObject.activeInHierarchy)
			return;
		Transform view = Camera.main.transform;
		GameObject shot = (GameObject)Instantiate(Bullet, view.position, view.rotation);
		AS_ActionPreset preset = GetComponent<AS_ActionPreset>();
		if (preset && shot.GetComponent<AS_Bullet>())
			shot.GetComponent<AS_Bullet>().ActionPreset = preset;
		// The first shot starts the enemies.
		GameObject gameManager = GameObject.Find("GameManager");
		if (gameManager)
			gameManager.SendMessage("AIactionStart", SendMessageOptions.DontRequireReceiver);
	}
}
