/*
 * Replaces this object on Awake with a copy of the prefab at its position, rotation and parent,
 * then destroys itself.
 */
using UnityEngine;

public class AutoPrefabReplacer : MonoBehaviour {
    public GameObject prefab;
	
	void Awake () {
        GameObject newVersion = Instantiate(prefab, transform.position, transform.rotation);
		if (transform.parent){
            newVersion.transform.parent = transform.parent;
		}
		Destroy(gameObject);		
	}
}
