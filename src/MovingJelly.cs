/// <summary>
/// A jelly layer carried by a candy (CandyObject.movingJelly): it moves with the candy and goes
/// when the candy is burned.
/// </summary>
public class MovingJelly
{
    /// <summary>Counts the moving jellies still on the board.</summary>
    public static void CheckMovingJelly()
    {
        int count = 0;
        foreach (Cell cell in The.gameLogic.cells)
        {
            if (cell.candy != null && cell.candy.movingJelly != null)
                count++;
        }
        The.gameLogic.TotalNoOfMovingJellies = count;
    }
}
