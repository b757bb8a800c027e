/*
 * Checks that the two prefab components act when their object becomes active, with one frame run
 * by Host.Step.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PrefabSpawnerTests
{
    static GameObject Place(string name, Transform parent, Vector3 position)
    {
        var go = new GameObject(name);
        // The objects start inactive, so the component and its prefab are set before activation
        // triggers them.
        go.SetActive(false);
        go.transform.parent = parent;
        go.transform.position = position;
        return go;
    }

    [Fact]
    public void SpawnerAndReplacerPutACopyOfTheirPrefabInTheirPlaceAndGoAndASpawnerWithoutAPrefabDoesNothing()
    {
        Host.Reset();
        Transform parent = new GameObject("Parent").transform;
        GameObject prefab = Host.NewPrefab("Candy");
        GameObject spawner = Place("Spawner", parent, new Vector3(1, 2, 0));
        spawner.AddComponent<AutomaticPrefabSpawner>().prefab = prefab;
        GameObject replacer = Place("Replacer", parent, new Vector3(3, 4, 0));
        replacer.AddComponent<AutoPrefabReplacer>().prefab = prefab;
        GameObject empty = Place("Empty", parent, new Vector3(5, 6, 0));
        empty.AddComponent<AutomaticPrefabSpawner>();

        foreach (GameObject go in new[] { spawner, replacer, empty })
            go.SetActive(true);
        Host.Step();

        // Both objects are destroyed, so Unity's == reports them as null.
        Assert.True(spawner == null && replacer == null);
        // Sorted by x, the parent ends up holding two clones at the spawner and replacer
        // positions, and the untouched Empty object.
        Assert.Equal(new[] { ("Candy(Clone)", new Vector3(1, 2, 0)), ("Candy(Clone)", new Vector3(3, 4, 0)), ("Empty", new Vector3(5, 6, 0)) },
            parent.Cast<Transform>().Select(t => (t.name, t.position)).OrderBy(child => child.position.x));
    }
}
