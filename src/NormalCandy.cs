using System;

/// <summary>A coloured candy, which may carry a line, quad or star effect.</summary>
public class NormalCandy : BaseColorCandy
{
    public BurnEffect burnEffect;

    // The start items that are normal candies carrying an effect, and their effects.
    private static readonly ItemKind[] EffectKinds = { ItemKind.VericalEffect, ItemKind.HorizontalEffect, ItemKind.QuadEffect, ItemKind.StarEffect };
    private static readonly BurnEffect[] Effects = { BurnEffect.Vertical, BurnEffect.Horizontal, BurnEffect.Quad, BurnEffect.Star };

    /// <summary>Normal without an effect; a mix of effects counts as a star.</summary>
    public override ItemKind GetKind()
    {
        if (burnEffect == BurnEffect.None)
            return ItemKind.Normal;
        int index = Array.IndexOf(Effects, burnEffect);
        return index < 0 ? ItemKind.StarEffect : EffectKinds[index];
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
        int index = Array.IndexOf(EffectKinds, itemKind);
        return index < 0 ? BurnEffect.None : Effects[index];
    }
}
