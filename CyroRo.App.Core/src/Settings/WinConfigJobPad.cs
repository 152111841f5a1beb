/*
 * Job pad window state, adding the last view flag to the WinConfig fields.
 */
using System.Xml.Serialization;

using System.Windows.Forms;

using Soldetix.Raldalor;
using Soldetix.Raldalor.Serial;

namespace CyroRo.App.Settings
  {
  public sealed class WinConfigJobPad : WinConfig
    {
    public bool LastViewRegular;
    
    public WinConfigJobPad()
      {
      }
    }
  }
