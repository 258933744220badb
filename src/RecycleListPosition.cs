/// <summary>
/// Where a RecycleList was scrolled to: its first shown line, so a menu can return to it.
/// </summary>
public class RecycleListPosition
{
    public int firstLine;

    public RecycleListPosition(int firstLine)
    {
        this.firstLine = firstLine;
    }
}
