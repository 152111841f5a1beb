/*
 * Window state base class with public fields. AutoRestore is true only when the window was open
 * and ValidCore is set.
 */
using System.Xml.Serialization;

using System.Drawing;
using System.Windows.Forms;

using Soldetix.Raldalor;
using Soldetix.Raldalor.Serial;

namespace CyroRo.App.Settings
  {
  public abstract class WinConfig
    {
    public bool ValidCore;
    public bool ValidData;
    public bool IsWinOpen;
    public FormWindowState State;
    public Point Location;
    public Size ClientSize;
    
    public WinConfig()
      {
      SetDefaultValues();
      }
    
    /// <summary>
    /// Resets only the three flags. State, Location and ClientSize keep their values.
    /// </summary>
    internal void SetDefaultValues()
      {
      ValidCore = false;
      ValidData = false;
      IsWinOpen = false;
      }
    
    #region public bool AutoRestore
    
    public bool AutoRestore
      {
      get
        {
        return IsWinOpen && ValidCore;
        }
      }
    
    #endregion bool AutoRestore
    }
  }
