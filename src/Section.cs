/// <summary>
/// Holds a single public field, a count of rows.
/// </summary>
public class Section
{
    public int numberOfRows;
}
