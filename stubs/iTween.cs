// Stand-in for the iTween animation library (not available here): MoveTo really moves the object
// to its target over the given time, then removes itself.
using UnityEngine;

public class iTween : MonoBehaviour
{
    public Vector3 from, to;
    public float time, elapsed;

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        var tween = target.AddComponent<iTween>();
        tween.from = target.transform.position;
        tween.to = position;
        tween.time = time;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        transform.position = Vector3.Lerp(from, to, time <= 0 ? 1f : elapsed / time);
        if (elapsed >= time) Destroy(this);
    }
}
