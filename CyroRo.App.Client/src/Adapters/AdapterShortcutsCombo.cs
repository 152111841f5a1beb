/*
 * Keeps a ComboBox in step with a ViewShortcuts list and reports the combo's selection to
 * subscribers. The constructor subscribes to the view's add, delete, update and batch-update
 * events, and each of these edits the combo item at the same index. InitializeView then
 * initializes the view, fills the combo, resets the selection and only afterwards hooks the
 * combo's own change events. DisposeManaged detaches every handler, and SelectedTaskId reads the
 * record id of the selected item.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using Soldetix.Raldalor;
using Soldetix.Raldalor.Framework;
using Soldetix.Raldalor.Types;
using CyroRo.App.Views;
#warning reviewed 2010-04-07

namespace CyroRo.App.Adapters
{
  // Note: Because the adapters manage data representation like object instances
  // we must not allow this form to be constructed independently from Views (like ClientFoctory)!!
  public sealed class AdapterShortcutsCombo
  : RaldalorQuasiDisposable, ITaskSelectionProviderSm
  {
    private ViewShortcuts viewShortcuts = null;
    private ComboBox shortcutsCombo = null;

    /// <summary>
    /// Raised to subscribers of SelectionChanged; HasSelection mirrors whether the combo index is
    /// non-negative at the moment of raising.
    /// </summary>
    public class SelectionChangedEventArgs : EventArgs     // clients may not derive from this type
    {
      public bool HasSelection { get; private set; }
      public bool Commited { get; private set; }
      internal SelectionChangedEventArgs(bool hasSelection, bool commited)
      {
        HasSelection = hasSelection;
        Commited = commited;
      }
    }
    public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
    
    /// <summary>
    /// Raises nothing without subscribers. HasSelection is read from SelectedIndex when the event
    /// is raised, so it reflects the combo after the triggering change.
    /// </summary>
    private void OnSelectionChanged(bool commited)
    {
      if (SelectionChanged != null)
      {
        SelectionChanged(this, new SelectionChangedEventArgs(shortcutsCombo.SelectedIndex >= 0, commited));
      }
    }

    /// <summary>
    /// Internal, so outside code gets an instance through ClientFactory.AShortcutsCombo, which
    /// rejects null arguments. View subscriptions start here; combo subscriptions start only in
    /// InitializeView.
    /// </summary>
    internal AdapterShortcutsCombo(ViewShortcuts viewShortcuts, ComboBox shortcutsCombo)
    {
      this.viewShortcuts = viewShortcuts;
      this.shortcutsCombo = shortcutsCombo;

      // shortcut events - view events
      this.viewShortcuts.AddShortcut += new Action<int, DvComboRecordItem>(viewShortcuts_AddShortcut);
      this.viewShortcuts.DeleteShortcut += new Action<int>(viewShortcuts_DeleteShortcut);
      this.viewShortcuts.UpdateShortcut += new Action<int, DvComboRecordItem, int>(viewShortcuts_UpdateShortcut);
      this.viewShortcuts.BeginUpdate += new Action(viewShortcuts_BeginUpdate);
      this.viewShortcuts.EndUpdate += new Action(viewShortcuts_EndUpdate);
    }

    /// <summary>
    /// Each -= with a new delegate removes the earlier handler because delegates with the same
    /// target and method compare equal. Removing the combo handlers does nothing if InitializeView
    /// never ran.
    /// </summary>
    protected override void DisposeManaged()
    {
      // Unregister handlers
      viewShortcuts.AddShortcut -= new Action<int, DvComboRecordItem>(viewShortcuts_AddShortcut);
      viewShortcuts.DeleteShortcut -= new Action<int>(viewShortcuts_DeleteShortcut);
      viewShortcuts.UpdateShortcut -= new Action<int, DvComboRecordItem, int>(viewShortcuts_UpdateShortcut);
      viewShortcuts.BeginUpdate -= new Action(viewShortcuts_BeginUpdate);
      viewShortcuts.EndUpdate -= new Action(viewShortcuts_EndUpdate);
      
      shortcutsCombo.SelectedIndexChanged -= shortcutsCombo_SelectedIndexChanged;
      shortcutsCombo.SelectionChangeCommitted -= shortcutsCombo_SelectionChangeCommitted;

      base.DisposeManaged();
    }

    public void InitializeView()
    {
      // Initialize view
      viewShortcuts.Initialize();

      // Synchronize combo with view (infallible)
      using (IDisposable l = UpdateLock.Begin(shortcutsCombo))
      {
        // Refills in view order so combo index i holds the view's shortcut i, which the
        // index-based view handlers below depend on.
        shortcutsCombo.Items.Clear();
        foreach (DvComboRecordItem shortcut in viewShortcuts.GetShortcuts())
        {
          shortcutsCombo.Items.Add(shortcut);
        }
      }
      // The reset is announced explicitly because the combo handlers are attached only after this
      // point, so neither the refill nor this reset reaches them.
      shortcutsCombo.SelectedIndex = -1;
      OnSelectionChanged(true);

      // Register handlers
      shortcutsCombo.SelectedIndexChanged += new EventHandler(shortcutsCombo_SelectedIndexChanged);
      shortcutsCombo.SelectionChangeCommitted += new EventHandler(shortcutsCombo_SelectionChangeCommitted);
    }
    
    /// <summary>
    /// A user-committed change is reported with commited false; any index change, including a
    /// programmatic one, is reported through the handler below with true.
    /// </summary>
    private void shortcutsCombo_SelectionChangeCommitted(object sender, EventArgs e)
    {
      OnSelectionChanged(false);
    }

    private void shortcutsCombo_SelectedIndexChanged(object sender, EventArgs e)
    {
      OnSelectionChanged(true);
    }

    #region Handlers from view which are passed to the spectators (neatness)
    /// <summary>
    /// BeginUpdate and EndUpdate are forwarded so that a batch of view changes repaints the combo
    /// only once.
    /// </summary>
    private void viewShortcuts_EndUpdate()
    {
      shortcutsCombo.EndUpdate();
    }
    private void viewShortcuts_BeginUpdate()
    {
      shortcutsCombo.BeginUpdate();
    }
    /// <summary>
    /// Inserting at the view's index keeps combo positions aligned with the view's list.
    /// </summary>
    private void viewShortcuts_AddShortcut(int index, DvComboRecordItem record)
    {
      shortcutsCombo.Items.Insert(index, record);
    }
    private void viewShortcuts_DeleteShortcut(int index)
    {
      if (index == shortcutsCombo.SelectedIndex) // If we were going to delete the selected item
      {
        // Delete item transparently regarding selection
        shortcutsCombo.Items.RemoveAt(index);
        // Forbid selection (fires SelectionChangedEvent!)
        shortcutsCombo.SelectedIndex = -1;
      }
      else
      { // Just delete
        // Removing an item before the selected one shifts its index down by one; the event raised
        // below lets subscribers re-read the selection in either branch.
        shortcutsCombo.Items.RemoveAt(index);
      }

      // Note: Do not forget the selection changed event!
      OnSelectionChanged(true);
    }
    /// <summary>
    /// A moved record is removed first, so indexTo counts positions after the removal. Example:
    /// [A,B,C] with indexFrom 0 and indexTo 2 gives [B,C] and then [B,C,A'], with index 2 selected.
    /// </summary>
    private void viewShortcuts_UpdateShortcut(int indexFrom, DvComboRecordItem record, int indexTo)
    {
      if (indexFrom == indexTo)
      {
        shortcutsCombo.Items[indexFrom] = record;
      }
      else
      {
        shortcutsCombo.Items.RemoveAt(indexFrom);
        shortcutsCombo.Items.Insert(indexTo, record);
        // Reselect combo index (because we deleted the old entry)
        shortcutsCombo.SelectedIndex = indexTo;
      }
    }
    #endregion

    /// <summary>
    /// Null when nothing is selected or the selected object is not a DvComboRecordItem; otherwise
    /// that record's id.
    /// </summary>
    public RaldalorInt SelectedTaskId
    {
      get
      {
        DvComboRecordItem dvItem = shortcutsCombo.SelectedItem as DvComboRecordItem;
        return ((dvItem == null) ? RaldalorInt.Null : dvItem.RecordId);
      }
    }
  }
}
