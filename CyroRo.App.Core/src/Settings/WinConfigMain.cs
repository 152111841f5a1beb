using System.Windows.Forms;

namespace CyroRo.App.Settings
  {
  /// <summary>
  /// Main window layout: only the shared window fields.
  /// </summary>
  public sealed class WinConfigMain : WinConfig
    {
    public WinConfigMain()
      {
      }
    }
  }
