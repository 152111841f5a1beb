using System.Windows.Forms;

using Soldetix.Raldalor;
using Soldetix.Raldalor.Types;
using CyroRo.Server;
#warning reviewed 2010-04-07

namespace CyroRo.App.Views
{
  /// <summary>
  /// Pairs a work item with the path text of its task.
  /// </summary>
  internal sealed class DvNamedWorkItem
  {
    internal DtoWorkItem WorkItem { get; set; }
    internal string TaskPath { get; set; }
  }
}
