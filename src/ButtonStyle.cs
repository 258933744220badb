/// <summary>
/// Box styles for MessageBoxManager.Choose: OK shows a single centered confirm button.
/// </summary>
public class ButtonStyle
{
    public const int OK = 1;
}
