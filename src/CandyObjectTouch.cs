using System;
using UnityEngine;

/// <summary>The touch handler of a candy: a press starts a chain, a drag extends it.</summary>
public class CandyObjectTouch : MonoBehaviour
{
    public void OnMouseDown() { throw new NotImplementedException(); }
}
