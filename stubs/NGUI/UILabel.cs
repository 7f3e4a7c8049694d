// Stand-in for NGUI's UILabel: a widget that holds the text it would show.
/// <summary>
/// A text widget.
/// </summary>
public class UILabel : UIWidget
{
    public string text = string.Empty;
}
