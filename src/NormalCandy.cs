using System;

/// <summary>A coloured candy, which may carry a line, quad or star effect.</summary>
public class NormalCandy : BaseColorCandy
{
    public BurnEffect burnEffect;

    public override ItemKind GetKind()
    {
        switch (burnEffect)
        {
            case BurnEffect.None:
                return ItemKind.Normal;
            case BurnEffect.Vertical:
                return ItemKind.VericalEffect;
            case BurnEffect.Horizontal:
                return ItemKind.HorizontalEffect;
            case BurnEffect.Quad:
                return ItemKind.QuadEffect;
            default:
                return ItemKind.StarEffect;
        }
    }

    public override bool FitColor(ColorKind checkColor)
    {
        return checkColor == ColorKind.Random || checkColor == color;
    }

    public override BurnEffect GetBurnEffect()
    {
        return burnEffect;
    }

    public void AddBurnEffect(BurnEffect effect)
    {
        burnEffect |= effect;
    }

    /// <summary>The effect a start item of this kind carries.</summary>
    public static BurnEffect GetEffect(ItemKind itemKind)
    {
        switch (itemKind)
        {
            case ItemKind.VericalEffect:
                return BurnEffect.Vertical;
            case ItemKind.HorizontalEffect:
                return BurnEffect.Horizontal;
            case ItemKind.QuadEffect:
                return BurnEffect.Quad;
            case ItemKind.StarEffect:
                return BurnEffect.Star;
            default:
                return BurnEffect.None;
        }
    }
}
