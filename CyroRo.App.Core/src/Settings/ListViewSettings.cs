using System.Windows.Forms;

namespace CyroRo.App.Settings
  {
  /// <summary>
  /// Column widths of a list view, kept between sessions.
  /// </summary>
  public sealed class ListViewSettings
    {
    public int[] columnWidths;

    /// <summary>
    /// Applies the kept widths; widths kept for another number of columns are ignored.
    /// </summary>
    public void SetupList(ListView listView)
      {
      if(columnWidths == null || columnWidths.Length != listView.Columns.Count)
        return;

      for(int ix = 0; ix < columnWidths.Length; ix++)
        listView.Columns[ix].Width = columnWidths[ix];
      }

    public void ReadList(ListView listView)
      {
      columnWidths = new int[listView.Columns.Count];
      for(int ix = 0; ix < columnWidths.Length; ix++)
        columnWidths[ix] = listView.Columns[ix].Width;
      }
    }
  }
