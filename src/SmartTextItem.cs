/*
 * Holds a title and a text for a list entry. Both the smart string and ToString show only Text,
 * and Title is never read here.
 */
using Brimeto.Notelib;

// list entry that shows a fixed text
class SmartTextItem : INLFormattableSmartString
{
    public string Title;
    public string Text;

    public SmartTextItem()
    {
    }

    NLSmartString INLFormattableSmartString.ToSmartString()
    {
        return NLSmartString.FromFixedText(Text);
    }

    public override string ToString()
    {
        return Text;
    }
}
