/// <summary>What lies in a cell besides its candy: jelly or chocolate.</summary>
public class CellContent
{
    public Cell cell;
}
