using System;

/// <summary>
/// A protected int: the value is kept masked, with a check number, so that a value changed in
/// memory from outside is noticed (PintHelper.WasHacked). An unassigned pint reads 0.
/// </summary>
public struct pint
{
    private int masked;
    private int mask;
    private int check;

    public static implicit operator pint(int value)
    {
        int mask = PintHelper.NextMask();
        return new pint { masked = value ^ mask, mask = mask, check = PintHelper.Check(value, mask) };
    }

    public static implicit operator int(pint p)
    {
        int value = p.masked ^ p.mask;
        if (p.check != PintHelper.Check(value, p.mask))
            PintHelper.tampered = true;
        return value;
    }

    public override string ToString()
    {
        return ((int) this).ToString();
    }
}
