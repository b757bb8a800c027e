using System;

/// <summary>
/// A protected float, kept as the bits of a protected int, so that a value changed in memory from
/// outside is noticed. An unassigned pfloat reads 0.
/// </summary>
public struct pfloat
{
    private pint bits;

    public float GetValue()
    {
        return BitConverter.Int32BitsToSingle(bits);
    }

    public static implicit operator pfloat(float value)
    {
        return new pfloat { bits = BitConverter.SingleToInt32Bits(value) };
    }

    public static implicit operator float(pfloat p)
    {
        return p.GetValue();
    }

    public override string ToString()
    {
        return GetValue().ToString();
    }
}
