/// <summary>
/// Three billboard render modes, numbered 0 to 2: Normal, Horizontal and Vertical.
/// </summary>
public enum RenderBillBoardType
{
    Normal,
    Horizontal,
    Vertical
}
