using UnityEngine;

public class DisableMuzzleflash : MonoBehaviour {
	public GameObject[] muzzleflash;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnEnable () {
		for (int i=0; i<muzzleflash.Length; i++) {
			muzzleflash[i].SetActive(false);
		}
	}
}
