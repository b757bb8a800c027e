using System;
using UnityEngine;

public class TextAnimation : MonoBehaviour
{
    public void Close() { throw new NotImplementedException(); }
}
