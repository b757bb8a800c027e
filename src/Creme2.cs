/// <summary>A double creme: a kill nearby turns it into a creme.</summary>
class Creme2 : AbstractCremeCandy
{
    public override ItemKind GetKind()
    {
        return ItemKind.Creme2;
    }

    protected override void OnKill()
    {
        Cell cell = Cell;
        KillSilent(true, true);
        cell.FillCandy(null, ItemKind.Creme, null, false);
    }
}
