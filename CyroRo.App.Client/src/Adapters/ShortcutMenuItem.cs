using System.Windows.Forms;

using Soldetix.Raldalor;
using Soldetix.Raldalor.Types;
using CyroRo.Server;
using CyroRo.App.Views;
#warning reviewed 2010-04-07

namespace CyroRo.App.Adapters
{
  // Note: The idea is so that QuickTask must not access an explicit
  // object more than once. Only construct once, pop up context, etc.
  // setup update handler, and use TaskId for explicit commands
  public sealed class ShortcutMenuItem
  : System.Windows.Forms.MenuItem
  {
    public RaldalorInt TaskId { get; private set; }

    /// <summary>
    /// Rejects null, a null RecordId and empty text, so every item built here has a usable TaskId.
    /// </summary>
    internal ShortcutMenuItem(DvComboRecordItem dvComboRecordItem)
    {
      if (dvComboRecordItem == null)
        throw RaldalorAssert.ParameterIsNull("ShortcutMenuItem.ShortcutMenuItem", "dvComboRecordItem");
      if (dvComboRecordItem.RecordId.IsNull)
        throw RaldalorAssert.RaldalorParameterIsNull("ShortcutMenuItem.ShortcutMenuItem", "dvComboRecordItem.RecordId");
      if (dvComboRecordItem.DisplayValue.IsStringEmpty())
        throw RaldalorAssert.StringParameterIsNull("ShortcutMenuItem.ShortcutMenuItem", "dvComboRecordItem.DisplayValue");
      
      TaskId = dvComboRecordItem.RecordId;
      this.Text = dvComboRecordItem.DisplayValue;

      RadioCheck = true;
    }
    /// <summary>
    /// Placeholder item whose null TaskId marks that no task can be started from it.
    /// </summary>
    public ShortcutMenuItem()
    {
      TaskId = RaldalorInt.Null;
      this.Text = "no quick tasks available";

      RadioCheck = true;
    }
  }
}
