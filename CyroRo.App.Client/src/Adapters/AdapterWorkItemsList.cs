/*
 * Binds a work-items view to a WinForms ListView, with date, text and option controls acting as
 * filters. Items that pass the filters are kept in sortedList, and the ListView rows mirror it
 * index for index, so one index addresses both. cachedTimeSpan holds the total effective duration
 * of those items. Set-up order is: constructor, SetupFilterControls,
 * SetupOryginalWorkItemMenuName, then InitializeView, which subscribes to the view and runs the
 * first full query. After that, view events patch the list and rows one item at a time, and
 * text-filter edits are delayed by a tick-counting timer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using Soldetix.Raldalor;
using Soldetix.Raldalor.Collections;
using Soldetix.Raldalor.Framework;
using Soldetix.Raldalor.Types;

using CyroRo.App.Views;
using CyroRo.App.Extensions;
using CyroRo.Server;


namespace CyroRo.App.Adapters {
  public sealed class AdapterWorkItemsList : RaldalorQuasiDisposable, IWorkItemSelectionProvider {
    #region constants
    /// <summary>
    /// Column 0 is the row's Text (the task path). MaxColumnIndex (5) is the sub-item count of a
    /// fully built row, which SetupWorkItemLvi checks.
    /// </summary>
    const int ClmIndexStarted = 1, ClmIndexFinished = 2, ClmIndexDuration = 3, ClmIndexComment = 4;
    const int MaxColumnIndex = ClmIndexComment + 1;
    
    //  wait at least 0.4 s (== 4 * interval of timer) after the user input the last character
    const long AutoSearchInterval = 4;
    #endregion

    #region private fields - passed outside
    ViewWorkItems viewWorkItems;
    IFormatProvider dateFormatProvider;
    #endregion

    #region private fields - initialized in constructor
    ListView workItemsListView;
    /// <summary>
    /// Prefix for the "new work item at date" menu text built in UpdateMenuItems.
    /// </summary>
    string oryginalNewWorkItemMenu;
    /// <summary>
    /// Ticks every 100 ms once enabled at the end of InitializeView. Each tick advances autoTimer.
    /// </summary>
    Timer timerAutoFilter;
    #endregion

    #region private fields - filters
    DateTimePicker filterDateFrom;
    DateTimePicker filterDateTo;
    TextBox filterTaskPath;
    TextBox filterComment;
    CheckBox optionHonorQuantum;
    CheckBox optionSortByPath;
    CheckBox optionSingleDay;

    bool OptionSortByPath   { get { return optionSortByPath.Checked; } }
    bool OptionHonorQuantum { get { return optionHonorQuantum.Checked; } }
    bool OptionSingleDay    { get { return optionSingleDay.Checked; } }

    string FilterPath       { get { return filterTaskPath.Text; } }
    string FilterComment    { get { return filterComment.Text; } }
    /// <summary>
    /// Both date filters drop the time of day, so only the picked calendar days count.
    /// </summary>
    DateTime FilterDateFrom { get { return filterDateFrom.Value.Date; } }
    DateTime FilterDateTo   { get { return filterDateTo.Value.Date; } }
    #endregion

    /// <summary>
    /// Sum of effective durations of every item in sortedList. Add and delete adjust it
    /// incrementally, while InitializeWorkItems and EvUpdateTotalDuration recompute it.
    /// </summary>
    TimeSpan cachedTimeSpan;
    /// <summary>
    /// Null until the first InitializeWorkItems. Each full query replaces it with a new list.
    /// </summary>
    RaldalorSortedList<DvNamedWorkItem> sortedList;
    #region private - Comparisons for sortedList

    /// <summary>
    /// Orders by task path, with ties broken by start time, so items on one path appear
    /// chronologically.
    /// </summary>
    int CompareByPath(DvNamedWorkItem item1, DvNamedWorkItem item2) {
      int r = item1.TaskPath.CompareTo(item2.TaskPath);
      if (r != 0)
        return r;
      else
        return item1.WorkItem.Started.ValueNative.CompareTo(item2.WorkItem.Started.ValueNative);
    }

    /// <summary>
    /// Orders by start time. Items starting at the same moment fall back to path order.
    /// </summary>
    int CompareByDate(DvNamedWorkItem item1, DvNamedWorkItem item2) {
      int r = item1.WorkItem.Started.ValueNative.CompareTo(item2.WorkItem.Started.ValueNative);
      if (r != 0)
        return r;
      else
        return item1.TaskPath.CompareTo(item2.TaskPath);
    }
    #endregion

    #region private fields - search filters
    /// <summary>
    /// Trimmed, lowercased text of the last executed search. Edits that change only case or
    /// surrounding spaces therefore schedule no new search.
    /// </summary>
    string lastSearchByTaskPath = string.Empty;
    string lastSearchByComment = string.Empty;
    /// <summary>
    /// autoTimer value at which a pending search runs. Null means none is pending.
    /// </summary>
    long? performAutoSearchAt = null;
    #endregion

    #region control's events
    public event Action UpdateStatusBar;
    void OnUpdateStatusBar() {
      if (UpdateStatusBar != null)
        UpdateStatusBar();
    }
    #endregion

    #region constructor
    internal AdapterWorkItemsList(
      ViewWorkItems viewWorkItems,
      IFormatProvider dateFormatProvider,
      ListView workItemsListView) {

      this.viewWorkItems      = viewWorkItems;
      this.dateFormatProvider = dateFormatProvider;
      this.workItemsListView  = workItemsListView;

      // The timer starts disabled, so ticks cannot trigger queries before InitializeView has built
      // the list.
      this.timerAutoFilter = new Timer();
      this.timerAutoFilter.Enabled = false;
      this.timerAutoFilter.Interval = 100; // 0.1s = 100 ms
    }
    #endregion

    #region detaching & disposing
    /// <summary>
    /// Record which subscriptions were made, so detaching never touches filter-control fields that
    /// SetupFilterControls left null.
    /// </summary>
    bool subscribedControlEventsAttached;
    bool subscribedViewEventsAttached;

    void DetachPublishedEvents() {
      UpdateStatusBar = null;
    }

    [SuppressMessage(
      "Microsoft.Usage",
      "CA1806:DoNotIgnoreMethodResults",
      MessageId = "main1.UI.AdapterWorkItemsList.QueryView()",
      Justification = "<Pending>")]
    void DetachSubscribedEvents() {

      if (subscribedControlEventsAttached) {
        optionHonorQuantum.CheckedChanged -= optionHonorQuantum_CheckedChanged;
        optionSortByPath.CheckedChanged   -= optionSortByPath_CheckedChanged;
        filterDateFrom   .ValueChanged    -= filterDateFrom_ValueChanged;
        filterDateTo     .ValueChanged    -= filterDateTo_ValueChanged;
        filterComment    .TextChanged     -= filterComment_TextChanged;
        filterTaskPath   .TextChanged     -= filterTaskPath_TextChanged;
        timerAutoFilter  .Tick            -= timerAutoFilter_Tick;
      }

      if (subscribedViewEventsAttached) {
        viewWorkItems.ItemAdded            -= viewWorkItems_ItemAdded;
        viewWorkItems.ItemDeleted          -= viewWorkItems_ItemDeleted;
        viewWorkItems.ItemUpdated          -= viewWorkItems_ItemUpdated;
        viewWorkItems.TaskFamilyDeleted    -= viewWorkItems_TaskFamilyDeleted;
        viewWorkItems.TaskPathChanged      -= viewWorkItems_TaskPathChanged;
        viewWorkItems.TaskPathChangedEnd   -= viewWorkItems_TaskPathChangedEnd;
      }
    }

    /// <summary>
    /// Unsubscribes everything before disposing the timer, so no handler runs against a
    /// half-disposed adapter.
    /// </summary>
    protected override void DisposeManaged() {
      DetachPublishedEvents();
      DetachSubscribedEvents();
      Disposer.Dispose(ref this.timerAutoFilter);
      base.DisposeManaged();
    }
    #endregion

    #region expose API
    public void SetupFilterControls(
      DateTimePicker filterDateFrom,
      DateTimePicker filterDateTo,
      CheckBox optionHonorQuantum,
      CheckBox optionSortByPath,
      CheckBox optionSingleDay,
      TextBox filterComment,
      TextBox filterTaskPath) {

      // Every control is required. Handlers and filter properties dereference them without checks.
      if (filterDateFrom == null)
        throw RaldalorAssert.ParameterIsNull("AdapterWorkItemsList.SetupFilterControls", "filterDateFrom");
      if (filterDateTo == null)
        throw RaldalorAssert.ParameterIsNull("AdapterWorkItemsList.SetupFilterControls", "filterDateTo");
      if (optionHonorQuantum == null)
        throw RaldalorAssert.ParameterIsNull("AdapterWorkItemsList.SetupFilterControls", "optionHonorQuantum");
      if (optionSortByPath == null)
        throw RaldalorAssert.ParameterIsNull("AdapterWorkItemsList.SetupFilterControls", "optionSortByName");
      if (optionSingleDay == null)
        throw RaldalorAssert.ParameterIsNull("AdapterWorkItemsList.SetupFilterControls", "optionSingleDay");
      if (filterComment == null)
        throw RaldalorAssert.ParameterIsNull("AdapterWorkItemsList.SetupFilterControls", "filterComment");
      if (filterTaskPath == null)
        throw RaldalorAssert.ParameterIsNull("AdapterWorkItemsList.SetupFilterControls", "filterTaskName");

      this.filterDateFrom = filterDateFrom;
      this.filterDateTo = filterDateTo;
      this.optionHonorQuantum = optionHonorQuantum;
      this.optionSortByPath = optionSortByPath;
      this.optionSingleDay = optionSingleDay;
      this.filterComment = filterComment;
      this.filterTaskPath = filterTaskPath;

      this.optionHonorQuantum.CheckedChanged += optionHonorQuantum_CheckedChanged;
      this.optionSortByPath.CheckedChanged   += optionSortByPath_CheckedChanged;
      this.filterDateFrom.ValueChanged       += filterDateFrom_ValueChanged;
      this.filterDateTo.ValueChanged         += filterDateTo_ValueChanged;
      this.filterComment.TextChanged         += filterComment_TextChanged;
      this.filterTaskPath.TextChanged        += filterTaskPath_TextChanged;
      timerAutoFilter.Tick                   += timerAutoFilter_Tick;

      this.subscribedControlEventsAttached = true;

      // Seeds the last-search strings with the controls' current text, so the initial contents do
      // not count as an edit.
      lastSearchByTaskPath = SrchStringTaskPath;
      lastSearchByComment  = SrchStringComment;
    }

    public void SetupOryginalWorkItemMenuName(string oryginalNewWorkItemMenu) {
      this.oryginalNewWorkItemMenu = oryginalNewWorkItemMenu;
    }

    [SuppressMessage(
      "Microsoft.Usage",
      "CA1806:DoNotIgnoreMethodResults",
      MessageId = "main1.UI.AdapterWorkItemsList.QueryView()",
      Justification = "<Pending>")]
    public void InitializeView() {
      // Subscriptions come before the view is initialized and first queried. The flag lets
      // DetachSubscribedEvents undo them.
      viewWorkItems.ItemAdded            += viewWorkItems_ItemAdded;
      viewWorkItems.ItemDeleted          += viewWorkItems_ItemDeleted;
      viewWorkItems.ItemUpdated          += viewWorkItems_ItemUpdated;
      viewWorkItems.TaskFamilyDeleted    += viewWorkItems_TaskFamilyDeleted;
      viewWorkItems.TaskPathChanged      += viewWorkItems_TaskPathChanged;
      viewWorkItems.TaskPathChangedEnd   += viewWorkItems_TaskPathChangedEnd;

      subscribedViewEventsAttached = true;

      viewWorkItems.Initialize();
      PerformFullQuery();
      // The debounce timer starts only after sortedList exists.
      timerAutoFilter.Enabled = true;
    }

    /// <summary>
    /// The order matters: reload the view for the date range, rebuild the filtered sorted list and
    /// total, then redraw the rows.
    /// </summary>
    private void PerformFullQuery() {
      QueryView();
      InitializeWorkItems();
      PopulateWorkItemList();
    }

    Comparison<DvNamedWorkItem> GetComparison(bool sortByPath) {
      // One branch is an explicit delegate, so the conditional expression has a type; two bare
      // method groups would not.
      return sortByPath ? CompareByPath : new Comparison<DvNamedWorkItem>(CompareByDate);
    }

    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "sender",
      Justification = "<Pending>")]
    void InitializeWorkItems() {
      sortedList = new RaldalorSortedList<DvNamedWorkItem>(GetComparison(OptionSortByPath));
      cachedTimeSpan = TimeSpan.Zero;

      // Filters are lowercased once per rebuild, because MatchesFilter expects lowercase input.
      string filterPath    = FilterPath.ToLower();
      string filterComment = FilterComment.ToLower();

      // Effective range fields must be refreshed before durations are measured against them.
      CalculateEffectiveDates();
      TimeSpan workItemDuration;
      foreach (DvNamedWorkItem item in viewWorkItems.WorkItems) {
        if (
          (workItemDuration = GetWorkItemDurationEff(item)) <= TimeSpan.Zero
          || !MatchesFilter(item, filterPath, filterComment))
          continue;

        sortedList.Add(item);
        cachedTimeSpan += workItemDuration;
      }
    } // InitializeWorkItems

    public int TotalCount {
      // Reports 0 before the first query has created the list.
      get { return sortedList == null ? 0 : sortedList.Count; }
    }

    public string TotalDurationFmt() {
      return FormattingCenter.Duration.FormatForWorkItemsStatusBar(cachedTimeSpan);
    }
    #endregion

    #region effective date & timespan
    RaldalorDate effectiveDateFrom;
    RaldalorDate effectiveDateTo;

    /// <summary>
    /// The end is exclusive and one day past the To date. From the 5th to the 7th covers the 5th
    /// 00:00 up to the 8th 00:00, and From equal to To covers one full day.
    /// </summary>
    void CalculateEffectiveDates() {
      effectiveDateFrom = FilterDateFrom;
      effectiveDateTo = FilterDateTo.AddDays(1);
    }

    /// <summary>
    /// Effective duration is measured against the filter range and feeds the total and clipboard.
    /// The quantum option selects the quantised variant.
    /// </summary>
    TimeSpan GetWorkItemDurationEff(DvNamedWorkItem namedWorkItem) {
      if (OptionHonorQuantum)
        return namedWorkItem.WorkItem.DurationQuant(effectiveDateFrom, effectiveDateTo);
      else
        return namedWorkItem.WorkItem.Duration(effectiveDateFrom, effectiveDateTo);
    }

    /// <summary>
    /// Net duration is the item's own duration, regardless of range, and is shown in the Duration
    /// column.
    /// </summary>
    TimeSpan GetWorkItemDurationNet(DvNamedWorkItem namedWorkItem) {
      if (OptionHonorQuantum)
        return namedWorkItem.WorkItem.DurationQuant();
      else
        return namedWorkItem.WorkItem.Duration();
    }
    #endregion

    #region Sorting & Filtering
    /// <summary>
    /// Case-insensitive substring test. An empty filter matches everything. The comment is tested
    /// before the path, and both filters must pass.
    /// </summary>
    bool MatchesFilter(DvNamedWorkItem namedWorkItem, string fPath, string fComment) {
      if (!String.IsNullOrEmpty(fComment)
        && !namedWorkItem.WorkItem.Description.ValueNative.ToLower().Contains(fComment))
        return false;

      if (!String.IsNullOrEmpty(fPath)
        && !namedWorkItem.TaskPath.ToLower().Contains(fPath))
        return false;

      return true;
    }

    bool MatchesFilter(DvNamedWorkItem namedWorkItem) {
      return MatchesFilter(namedWorkItem, FilterPath.ToLower(), FilterComment.ToLower());
    }
    #endregion

    void QueryView() {
      // Uses the same calendar dates as FilterDateFrom and FilterDateTo.
      viewWorkItems.Query(filterDateFrom.Value.Date, filterDateTo.Value.Date);
    }

    void UpdateTaskPathInList(int index, string taskPath) {
      // The index is valid for the ListView because rows mirror sortedList.
      workItemsListView.Items[index].Text = taskPath;
    }

    #region private - ListView Filling
    void PopulateWorkItemList() {
      // The selected id is captured before clearing, so the first row with that id is reselected
      // and scrolled into view after the rebuild.
      RaldalorInt selWiId = SelectedWorkItemId;
      ListViewItem selWiLvi = null;

      using (WaitCursor.MakeInstance())
      using (UpdateLock.Begin(workItemsListView)) {
        workItemsListView.Items.Clear();
        foreach (DvNamedWorkItem namedWorkItem in sortedList) {
          var lvi = AddWorkItemToList(namedWorkItem, -1);
          if (selWiLvi == null && namedWorkItem.WorkItem.Id == selWiId) {
            selWiLvi = lvi;
          }
        }
        if (selWiLvi != null) {
          selWiLvi.Selected = true;
          selWiLvi.Focused = true;
          selWiLvi.EnsureVisible();
        }
      }
      // Raised after the rebuild, so listeners read the new count and total.
      OnUpdateStatusBar();
    } // PopulateWorkItemList

    /// <param name="index">-1 == not specified (append at the end)</param>
    ListViewItem AddWorkItemToList(DvNamedWorkItem namedWorkItem, int index) {
      // why there is no Activity uuid ?
      // 2 reasons:
      // 1 - ListView has limited resources for string; storing extra
      // 2 - Activity recognition in view requires to modify View contract between UI and main.Data

      ListViewItem ret = new ListViewItem();
      SetupWorkItemLvi(ret, namedWorkItem);

      // An append (-1) leaves selection alone. An insert at a given index selects, focuses and
      // scrolls to the new row, which is the path used for items arriving through view events.
      if (index == -1)
        workItemsListView.Items.Add(ret);
      else {
        workItemsListView.Items.Insert(index, ret);
        ret.Selected = true;
        ret.Focused = true;
        ret.EnsureVisible();
      }
      return ret;
    } // AddWorkItemToList

    void UpdateWorkItem(int index, DvNamedWorkItem namedWorkItem) {
      ListViewItem lvi = workItemsListView.Items[index];
      SetupWorkItemLvi(lvi, namedWorkItem);
    }

    void SetupWorkItemLvi(ListViewItem lvi, DvNamedWorkItem namedWorkItem) {
      // A row is either new (1 sub-item, just Text) or fully built (5). Any other count throws.
      if (lvi.SubItems.Count != 1 && lvi.SubItems.Count != MaxColumnIndex)
        throw new ApplicationException("AdapterWorkItemList.SetupWorkItemLvi :: state of LVI");

      lvi.Tag = namedWorkItem;
      lvi.Text = namedWorkItem.TaskPath;

      TimeSpan netDuration = GetWorkItemDurationNet(namedWorkItem);
      if (lvi.SubItems.Count == 1) {
        lvi.SubItems.AddRange(new string[] {
          namedWorkItem.WorkItem.Started.ValueNative.ToString(dateFormatProvider),
          namedWorkItem.WorkItem.Finished.ValueNative.ToString(dateFormatProvider),
          FormattingCenter.Duration.FormatForActivity(netDuration),
          namedWorkItem.WorkItem.Description.ValueNative
        });
      } else {
        lvi.SubItems[ClmIndexStarted].Text = namedWorkItem.WorkItem.Started.ValueNative.ToString(dateFormatProvider);
        lvi.SubItems[ClmIndexFinished].Text = namedWorkItem.WorkItem.Finished.ValueNative.ToString(dateFormatProvider);
        lvi.SubItems[ClmIndexDuration].Text = FormattingCenter.Duration.FormatForActivity(netDuration);
        lvi.SubItems[ClmIndexComment].Text = namedWorkItem.WorkItem.Description.ValueNative;
      }
    } // SetupWorkItemLvi
    #endregion

    #region IWorkItemSelectionProvider implementation

    ListViewItem SelectedLvi {
      // Null unless exactly one row is selected. A multi-selection therefore disables single-item
      // menus.
      get { return workItemsListView.SelectedItems.Count == 1 ? workItemsListView.SelectedItems[0] : null; }
    }

    DvNamedWorkItem SelectedWi {
      get {
        var selectedLvi = SelectedLvi;
        return (selectedLvi != null) ? (DvNamedWorkItem)selectedLvi.Tag : null;
      }
    }

    public RaldalorInt SelectedWorkItemId {
      get {
        DvNamedWorkItem wi = SelectedWi;
        // Returns RaldalorInt.Null when no single item is selected.
        return wi == null ? RaldalorInt.Null : wi.WorkItem.Id;
      }
    }

    public DtoWorkItem SelectedWorkItem {
      get {
        DvNamedWorkItem wi = SelectedWi;
        return wi == null ? null : wi.WorkItem;
      }
    }

    #region menu update
    /// <summary>
    /// menuNewWorkItemDateLastSet caches the date last written into the menu text, so the text is
    /// rebuilt only when that date changes.
    /// </summary>
    public void UpdateMenuItems(
      ToolStripMenuItem menuNewWorkItem,
      ToolStripMenuItem menuModifyWorkItem,
      ToolStripMenuItem menuDeleteWorkItem,
      ToolStripMenuItem menuCopyToClipboard,
      ToolStripMenuItem menuStartSameTask,
      ToolStripMenuItem menuNewWorkItemDate,
      ToolStripMenuItem menuDuplicateWorkItem,
      ref DateTime? menuNewWorkItemDateLastSet
      ) {

      var selectedLvi = SelectedLvi;

      menuNewWorkItem.Enabled = true;
      menuModifyWorkItem.Enabled = (selectedLvi != null);
      menuDeleteWorkItem.Enabled = (selectedLvi != null);
      menuCopyToClipboard.Enabled = workItemsListView.Items.Count > 0;
      menuStartSameTask.Enabled = (selectedLvi != null);
      menuDuplicateWorkItem.Enabled = (selectedLvi != null);

      DvNamedWorkItem selectedWi = this.SelectedWi;

      // Uses the selected item's start day, otherwise the From filter day.
      DateTime date = (selectedWi != null) ? selectedWi.WorkItem.Started.ValueNative.Date : FilterDateFrom;
      if ((!menuNewWorkItemDateLastSet.HasValue)
        || (menuNewWorkItemDateLastSet.Value != date)) {
        menuNewWorkItemDateLastSet = date;
        menuNewWorkItemDate.Text = 
          String.Format("{0} ({1}) ...", oryginalNewWorkItemMenu, date.ToString("d", dateFormatProvider));
      }
    }
    #endregion

    /// <summary>
    /// Writes one tab-separated line per item in list order, using the effective duration rather
    /// than the net one shown in the rows.
    /// </summary>
    public void CopyWorkItemsToClipboard() {
      // Range fields are refreshed first, since the filter dates may have changed since the last
      // measurement.
      CalculateEffectiveDates();
      StringBuilder sBuilder = new StringBuilder(2000);
      TimeSpan duration;

      foreach (var namedWorkItem in sortedList) {
        duration = GetWorkItemDurationEff(namedWorkItem);
        sBuilder.Append(namedWorkItem.TaskPath); sBuilder.Append("\t");
        sBuilder.Append(namedWorkItem.WorkItem.Started.ValueNative.ToString(dateFormatProvider)); sBuilder.Append("\t");
        sBuilder.Append(namedWorkItem.WorkItem.Finished.ValueNative.ToString(dateFormatProvider)); sBuilder.Append("\t");
        sBuilder.Append(FormattingCenter.Duration.FormatForActivity(duration)); sBuilder.Append("\t");
        sBuilder.Append(namedWorkItem.WorkItem.Description.ValueNative);
        sBuilder.AppendLine();
      }
      Clipboard.SetText(sBuilder.ToString(), TextDataFormat.UnicodeText);
    }
    #endregion

    #region UI event handlers
    private void optionHonorQuantum_CheckedChanged(object sender, EventArgs e) {
      RequeryWorkItems();
    }

    /// <summary>
    /// A sort change reorders the existing items and redraws without querying the view again.
    /// </summary>
    private void optionSortByPath_CheckedChanged(object sender, EventArgs e) {
      ResortWorkItems();
    }

    /// <summary>
    /// Set by the To handler so the From handler can tell that a query already ran during its own
    /// call.
    /// </summary>
    bool fQueryAfterDateToChanged;

    private void filterDateTo_ValueChanged(object sender, EventArgs e) {
      fQueryAfterDateToChanged = true;
      RequeryWorkItems();
    }

    /// <summary>
    /// Tick counter advanced by timerAutoFilter every 100 ms.
    /// </summary>
    long autoTimer;

    /// <summary>
    /// With single-day on, setting filterDateTo.Value to a different value raises its ValueChanged
    /// synchronously. That handler queries and sets the flag, so this handler skips a second query.
    /// If To already equals the new From, no event fires, the flag stays false and the query runs
    /// here.
    /// </summary>
    private void filterDateFrom_ValueChanged(object sender, EventArgs e) {
      fQueryAfterDateToChanged = false;
      if (OptionSingleDay)
        filterDateTo.Value = filterDateFrom.Value;
      if (!fQueryAfterDateToChanged)
        RequeryWorkItems();
    }

    void RequeryWorkItems() {
      PerformFullQuery();
    }

    void ResortWorkItems() {
      sortedList.ChangeComparison(GetComparison(OptionSortByPath));
      PopulateWorkItemList();
    }
    #endregion

    #region ViewWorkItems Event handlers

    // sorting in ListView does not remove the Indices
    int FindWorkItemById(RaldalorInt workItemId) {
      // Returns the sortedList index, or -1, and callers use it directly as the ListView row
      // index.
      return sortedList.FindIndex(nwi => nwi.WorkItem.Id == workItemId);
    }

    /// <summary>
    /// Applies the same test as InitializeWorkItems. Duration is assigned first and is always set.
    /// It is measured against the range from the last CalculateEffectiveDates call.
    /// </summary>
    bool ShouldAddWorkItem(DvNamedWorkItem namedWorkItem, out TimeSpan workItemDuration) {
      return (
           (workItemDuration = GetWorkItemDurationEff(namedWorkItem)) > TimeSpan.Zero
        && MatchesFilter(namedWorkItem)
        );
    }

    void viewWorkItems_TaskPathChangedEnd() {
      // When sorting by path, renamed items may be out of order, so the list is re-sorted and
      // rebuilt once after the batch. When sorting by date, rows were already patched in place.
      if (OptionSortByPath) {
        sortedList.Sort(); // affects ListView index! (see note in FindWorkItemById method)
        PopulateWorkItemList();
      }
    }

    /// <summary>
    /// Renames every item of the task. When sorting by path, row updates are deferred to
    /// TaskPathChangedEnd.
    /// </summary>
    void viewWorkItems_TaskPathChanged(RaldalorInt taskId, string taskPath) {
      for (int i = 0; i < sortedList.Count; i++) {
        if (sortedList[i].WorkItem.TaskId == taskId) {
          sortedList[i].TaskPath = taskPath;
          if (!OptionSortByPath) {
            // if we need sorting later, no need to update LV, we'll rebuild it later
            UpdateTaskPathInList(i, taskPath);
          }
        }
      }
    } // viewWorkItems_TaskPathChanged

    void viewWorkItems_TaskFamilyDeleted(RaldalorReadOnlyCollection<RaldalorInt> taskFamily) {
      int i = 0; bool fUpdateList = false;
      // The index advances only when nothing is removed, so the item shifted into position i is
      // still checked.
      while (i < sortedList.Count) {
        if (taskFamily.Contains(sortedList[i].WorkItem.TaskId)) {
          sortedList.RemoveAt(i);
          fUpdateList = true;
        } else
          i++;
      }
      // The total is recomputed and the rows rebuilt only if something was removed.
      if (fUpdateList) {
        EvUpdateTotalDuration();
        PopulateWorkItemList();
      }
    } // viewWorkItems_TaskFamilyDeleted

    /// <summary>
    /// Four cases: absent and qualifying adds it; present and qualifying repositions or refreshes
    /// it; present and no longer qualifying deletes it; absent and not qualifying is ignored.
    /// </summary>
    void viewWorkItems_ItemUpdated(DvNamedWorkItem namedWorkItem) {
      TimeSpan workItemDuration;
      int index = FindWorkItemById(namedWorkItem.WorkItem.Id);

      bool fShouldAddWorkItem = ShouldAddWorkItem(namedWorkItem, out workItemDuration);
      if (index == -1) { // workitem not found
        if (fShouldAddWorkItem)
          EvAddToList(namedWorkItem, workItemDuration);
      } else {
        if (fShouldAddWorkItem) {
          int newIndex;
          sortedList.UpdateItem(index, namedWorkItem, out newIndex);
          // If the update moved the item, its row is removed and reinserted at the new index,
          // which also selects it. Otherwise the row is refreshed in place.
          if (index != newIndex) {
            workItemsListView.Items.RemoveAt(index);
            AddWorkItemToList(namedWorkItem, newIndex);
          } else {
            UpdateWorkItem(index, namedWorkItem);
          }
          EvUpdateTotalDuration();
        } else {
          EvDeleteFromList(index);
        }
      }
    } // viewWorkItems_ItemUpdated

    /// <summary>
    /// Recomputes the total from every item as summed seconds. Used after an update or a family
    /// delete, where the old durations are not known.
    /// </summary>
    private void EvUpdateTotalDuration() {
      CalculateEffectiveDates();
      double dSec = sortedList.AsReadOnly().Sum(wi => GetWorkItemDurationEff(wi).TotalSeconds);
      this.cachedTimeSpan = TimeSpan.FromSeconds(dSec);
      OnUpdateStatusBar();
    }

    void viewWorkItems_ItemDeleted(RaldalorInt workItemId) {
      int index = FindWorkItemById(workItemId);
      if (index >= 0)
        EvDeleteFromList(index);
    }

    void viewWorkItems_ItemAdded(DvNamedWorkItem namedWorkItem) {
      TimeSpan workItemDuration;
      if (ShouldAddWorkItem(namedWorkItem, out workItemDuration))
        EvAddToList(namedWorkItem, workItemDuration);
    }

    void EvAddToList(DvNamedWorkItem namedWorkItem, TimeSpan workItemDuration) {
      // Add returns the sorted insertion index, which is also where the row goes.
      int newIndex = sortedList.Add(namedWorkItem);
      AddWorkItemToList(namedWorkItem, newIndex);
      cachedTimeSpan += workItemDuration;
      OnUpdateStatusBar();
    }

    void EvDeleteFromList(int index) {
      // The item is read before removal so its effective duration can be subtracted from the
      // total.
      DvNamedWorkItem namedWorkItem = sortedList[index];
      sortedList.RemoveAt(index);
      workItemsListView.Items.RemoveAt(index);
      CalculateEffectiveDates();
      cachedTimeSpan -= GetWorkItemDurationEff(namedWorkItem);
      OnUpdateStatusBar();
    }
    #endregion

    #region automatic searching feature
    /// <summary>
    /// Trimmed and lowercased for comparison with the last-search strings.
    /// </summary>
    string SrchStringTaskPath { get { return filterTaskPath.Text.Trim().ToLower(); } }
    string SrchStringComment  { get { return filterComment.Text.Trim().ToLower(); } }

    private void filterTaskPath_TextChanged(object sender, EventArgs e) {
      // Each qualifying keystroke pushes the deadline. A key at tick 10 sets 14, and another at
      // tick 12 moves it to 16, so the search waits about 0.4 s after the last key.
      if (SrchStringTaskPath != lastSearchByTaskPath)
        performAutoSearchAt = autoTimer + AutoSearchInterval;
    }

    private void filterComment_TextChanged(object sender, EventArgs e) {
      if (SrchStringComment != lastSearchByComment)
        performAutoSearchAt = autoTimer + AutoSearchInterval;
    }

    /// <summary>
    /// Runs a due search once, storing the current texts as last searched and clearing the
    /// deadline.
    /// </summary>
    void timerAutoFilter_Tick(object sender, EventArgs e) {
      autoTimer++;
      if (performAutoSearchAt == null || autoTimer < performAutoSearchAt.Value)
        return;

      lastSearchByTaskPath = SrchStringTaskPath;
      lastSearchByComment  = SrchStringComment;
      performAutoSearchAt  = null;
      PerformFullQuery();
    }
    #endregion

    #region download
    /// <summary>
    /// Rewrites only the start and finish columns of existing rows. Later rows pick up the new
    /// provider through SetupWorkItemLvi.
    /// </summary>
    public void SetupDateTimeFormatter(IFormatProvider dateFormatProvider) {
      this.dateFormatProvider = dateFormatProvider;
      foreach (ListViewItem lvi in workItemsListView.Items) {
        var namedWorkItem = (DvNamedWorkItem)lvi.Tag;
        lvi.SubItems[ClmIndexStarted].Text = namedWorkItem.WorkItem.Started.ValueNative.ToString(dateFormatProvider);
        lvi.SubItems[ClmIndexFinished].Text = namedWorkItem.WorkItem.Finished.ValueNative.ToString(dateFormatProvider);
      }
    }

    /// <summary>
    /// Refreshes only the Duration column with net durations. cachedTimeSpan is left unchanged.
    /// </summary>
    public void UpdateDurations() {
      TimeSpan workItemDurationNet;
      foreach (ListViewItem lvi in workItemsListView.Items) {
        workItemDurationNet = GetWorkItemDurationNet((DvNamedWorkItem)lvi.Tag);
        lvi.SubItems[ClmIndexDuration].Text = FormattingCenter.Duration.FormatForActivity(workItemDurationNet);
      }
    }
    #endregion

    /// <summary>
    /// Both effective and net durations depend on the quantum, so everything is re-queried and
    /// rebuilt.
    /// </summary>
    public void TimeQuantumChanged() {
      PerformFullQuery();
    }
  } // AdapterWorkItemsList
} // CyroRo.App.Adapters
