/*
 * Holds a display text and a path text and joins them for display, with ToString going through
 * ToSmartString.
 */
using Brimeto.Notelib;

namespace Brimeto.SCS900.Data.DataManagement
{
  public class FileLocationItem : INLFormattableSmartString
  {
    public NLSmartString m_displayItem;
    public NLSmartString m_pathItem;

    public FileLocationItem(NLSmartString displayItem, NLSmartString pathItem)
    {
      this.m_displayItem = displayItem;
      this.m_pathItem = pathItem;
    }

    public NLSmartString ToSmartString()
    {
      // An empty path returns m_displayItem itself; otherwise "Data" and "jobs" give the fixed
      // text "Data (jobs)".
      if (!this.m_pathItem.IsEmpty())
        return NLSmartString.FromFixedText(string.Format("{0} ({1})", (object) this.m_displayItem.ToString(), (object) this.m_pathItem.ToString()));
      return this.m_displayItem;
    }

    public override string ToString()
    {
      return this.ToSmartString().ToString();
    }
  }
}
