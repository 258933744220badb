/// <summary>
/// Box styles for MessageBoxManager.Choose: YesNo shows a confirm and a cancel button.
/// </summary>
public class msgBoxStyle
{
    public const int YesNo = 0;
}
