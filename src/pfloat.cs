using System;

/// <summary>A protected float, kept apart from its plain value so that memory editing is noticed.</summary>
public struct pfloat
{
    public float GetValue() { throw new NotImplementedException(); }
    public static implicit operator pfloat(float value) { throw new NotImplementedException(); }
    public static implicit operator float(pfloat p) { throw new NotImplementedException(); }
}
