using System;

/// <summary>A coloured candy, which may carry a line, quad or star effect.</summary>
public class NormalCandy : BaseColorCandy
{
    public override ItemKind GetKind() { throw new NotImplementedException(); }
    public override bool FitColor(ColorKind checkColor) { throw new NotImplementedException(); }
    public void AddBurnEffect(BurnEffect effect) { throw new NotImplementedException(); }
}
