/*
 * Swaps this placeholder on Awake for a copy of the prefab at its pose and parent, then destroys
 * the placeholder.
 */
using UnityEngine;
public class AutomaticPrefabSpawner : MonoBehaviour {
    public GameObject prefab;

    void Awake() {
            // Without a prefab it only warns and returns, so the placeholder stays in the scene.
            if (prefab == null) {
                Debug.LogWarning("Prefab not set for AutomaticPrefabSpawner");
                return;
            }
            GameObject newVersion = Instantiate(prefab, transform.position, transform.rotation);
            if (transform.parent) {
                newVersion.transform.parent = transform.parent;
            }
            Destroy(gameObject);		
     }
}
