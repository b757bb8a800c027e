/// <summary>Jelly under a cell's candy, lost layer by layer as the cell's candies burn.</summary>
public abstract class AbstractJelly : CellContent
{
}
