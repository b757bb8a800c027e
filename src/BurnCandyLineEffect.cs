using UnityEngine;

/// <summary>A line effect flying from origin to the candy that gets it.</summary>
public class BurnCandyLineEffect
{
    public Vector3 origin;
    public GameObject effectObject;
}
