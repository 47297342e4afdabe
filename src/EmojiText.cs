using UnityEngine.UI;

/// <summary>
/// Text that can carry links; a click on a link hands its name to a VoidOnHrefClick handler.
/// </summary>
public class EmojiText : Text
{
    public delegate void VoidOnHrefClick(string hrefName);
}
