/// <summary>A creme blocker: one kill nearby removes it.</summary>
class Creme : AbstractCremeCandy
{
    public override ItemKind GetKind()
    {
        return ItemKind.Creme;
    }

    protected override void OnKill()
    {
        KillSilent(true, true);
    }
}
