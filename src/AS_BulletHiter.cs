using UnityEngine;

/// <summary>
/// A hit zone of a character: its collider takes the player's bullets, and OnHit tells the character,
/// RootObject. Unset, RootObject is the zone's root.
/// </summary>
public class AS_BulletHiter : MonoBehaviour
{
	public GameObject RootObject;
	public AudioClip[] Sounds;

	void Start()
	{
		if (RootObject == null)
			RootObject = transform.root.gameObject;
	}

	/// <summary>
	/// Plays one of the zone's impact sounds at the point, when it has any.
	/// </summary>
	public void AddAudio(Vector3 point)
	{
		if (Sounds != null && Sounds.Length > 0)
			AudioSource.PlayClipAtPoint(Sounds[Random.Range(0, Sounds.Length)], point);
	}

	public virtual void OnHit(RaycastHit hit, AS_Bullet bullet)
	{
	}
}
