using System;
using System.Windows.Forms;

namespace CyroRo.App.Settings
  {
  /// <summary>
  /// Work items window layout: the filters, the date range and the list's column widths.
  /// </summary>
  public sealed class WinConfigWorkItems : WinConfig
    {
    public ListViewSettings LvSettings { get; private set; }
    public bool HonorQuantum;
    public bool SortByName;
    public bool SingleDayMode;
    public DateTime DateFrom;
    public DateTime DateTo;
    public string FilterComment;
    public string FilterTaskName;

    public WinConfigWorkItems()
      {
      LvSettings = new ListViewSettings();
      DateFrom = DateTo = DateTime.Today;
      FilterComment = FilterTaskName = string.Empty;
      }
    }
  }
