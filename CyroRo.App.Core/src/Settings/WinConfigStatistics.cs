/*
 * Statistics window state: tree status, a quantum flag and a date range on top of WinConfig. The
 * internal constructor always creates TreeMap, and only this class can replace it.
 */
using System.Xml.Serialization;

using System.Windows.Forms;

using Soldetix.Raldalor;
using Soldetix.Raldalor.Serial;
using Soldetix.Raldalor.Types;

namespace CyroRo.App.Settings
  {
  public sealed class WinConfigStatistics : WinConfig
    {
    public TaskTreeViewStatus TreeMap { get; private set; }
    public bool HonorQuantum;
    public RaldalorDate FromDate;
    public RaldalorDate ToDate;

    internal WinConfigStatistics()
      {
      TreeMap = new TaskTreeViewStatus();
      }
    }
  }
