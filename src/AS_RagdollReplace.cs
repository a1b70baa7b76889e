/*
 * Picks a look-at object, defaulting at start to this hierarchy's root.
 */
using UnityEngine;

public class AS_RagdollReplace : MonoBehaviour {

    public GameObject LootAtObject;
	// Use this for initialization
    void Start() 
    {
        if (LootAtObject == null)
            LootAtObject = transform.root.gameObject;
	}
}
