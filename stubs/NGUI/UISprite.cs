// Stand-in for NGUI's UISprite: an image widget (placeholders have no atlas).
/// <summary>
/// An image widget.
/// </summary>
public class UISprite : UIWidget
{
}
