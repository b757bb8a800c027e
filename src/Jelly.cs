/// <summary>Jelly of one or two layers under a cell's candy; each burn of the candy takes a layer.</summary>
public class Jelly : AbstractJelly
{
    public int layers;

    public void Burn()
    {
        layers--;
        if (layers > 0)
            return;
        cell.content = null;
        The.gameLogic.TotalNoOfJellies--;
    }
}
