/*
 * Gathers app-wide helpers for the desktop client. OpExecutor runs an action and turns any
 * exception into an error dialog and a false result. LocationManager builds settings and license
 * file paths under the per-user and machine-wide application data folders, and has Ensure methods
 * that create those folders. The path properties never create folders themselves, so a caller that
 * writes a file must first call the matching Ensure method. InternetCenter opens the product
 * website. HelpCenter guards help requests with a shared flag and shows the
 * TextResx.Help_NoHelpForBeta text.
 */
using System;
using System.Windows.Forms;

using Soldetix.Raldalor;
using Soldetix.Raldalor.Framework;

using CyroRo.App.Settings;

namespace CyroRo.App
  {
  public static class OpExecutor
    {
    /// <summary>
    /// Returns true when the action finishes. Any exception is passed with failureMessage to
    /// DialogBoxCenter.Exception and then swallowed, returning false, so callers branch on the
    /// result instead of catching.
    /// </summary>
    public static bool Execute(Action action, string failureMessage)
      {
      try
        {
        action();
        return true;
        }
      catch(Exception e)
        {
        DialogBoxCenter.Exception(e, failureMessage);
        return false;
        }
      }
    }
  
  public static class LocationManager
    {
    const string PathSpecialFolderLocal1 = "Soldetix Software Studio\\CyroRo Express";
    const string PathSpecialFolderLocal2 = "Soldetix Software Studio\\CyroRo Express\\Beta";

    const string FxSettings = "cyroro.settings.xml";
    const string FxLicense = "cyroro.license.bin";

    static readonly string UserAppFolder;
    static readonly string UserReleaseFolder;
    static readonly string CommonAppFolder;
    static readonly string CommonReleaseFolder;

    const string ReleaseName = "Beta";

    /// <summary>
    /// Builds the four folder roots once, on first use of the class. There are user and common
    /// application data roots, each holding the base product folder and its Beta subfolder. Parts
    /// are joined with a literal backslash.
    /// </summary>
    static LocationManager()
      {
      UserAppFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\" + PathSpecialFolderLocal1;
      UserReleaseFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\" + PathSpecialFolderLocal2;
      CommonAppFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\" + PathSpecialFolderLocal1;
      CommonReleaseFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\" + PathSpecialFolderLocal2;
      }

    #region Paths

    static string GetUserAppFile(string filename)
      {
      return UserAppFolder + "\\" + filename;
      }
    
    static string GetUserReleaseFile(string filename)
      {
      return UserReleaseFolder + "\\" + filename;
      }
    
    static string GetCommonAppFile(string filename)
      {
      return CommonAppFolder + "\\" + filename;
      }
    
    static string GetCommonReleaseFile(string filename)
      {
      return CommonReleaseFolder + "\\" + filename;
      }

    #endregion Paths

    #region Ensures

    static void EnsureUserAppFolder()
      {
      System.IO.Directory.CreateDirectory(UserAppFolder);
      }
    
    static void EnsureUserReleaseFolder()
      {
      System.IO.Directory.CreateDirectory(UserReleaseFolder);
      }
    
    static void EnsureCommonAppFolder()
      {
      System.IO.Directory.CreateDirectory(CommonAppFolder);
      }
    
    static void EnsureCommonReleaseFolder()
      {
      System.IO.Directory.CreateDirectory(CommonReleaseFolder);
      }

    #endregion Ensures

    #region public static string FileSettings

    /// <summary>
    /// The settings file lives in the user Beta folder. Both license paths use the base product
    /// folder, one per user and one shared. Call EnsureFileSettingsFolder before writing to this
    /// path.
    /// </summary>
    public static string FileSettings
      {
      get
        {
        return GetUserReleaseFile(FxSettings);
        }
      }

    #endregion string FileSettings

    #region internal static string FileLicenseUser

    internal static string FileLicenseUser
      {
      get
        {
        return GetUserAppFile(FxLicense);
        }
      }

    #endregion string FileLicenseUser

    #region internal static string FileLicenseShared

    internal static string FileLicenseShared
      {
      get
        {
        return GetCommonAppFile(FxLicense);
        }
      }

    #endregion string FileLicenseShared

    /// <summary>
    /// Directory.CreateDirectory does nothing when the folder already exists, so these methods can
    /// be called before every write.
    /// </summary>
    internal static void EnsureFileSettingsFolder()
      {
      EnsureUserReleaseFolder();
      }
    
    internal static void EnsureUserLicenseFolder()
      {
      EnsureUserAppFolder();
      }
    
    internal static void EnsureSharedLicenseFolder()
      {
      EnsureCommonAppFolder();
      }
    }

  public static class InternetCenter
    {
    #region Paths

    public const string InetVersionXml = "http://www.product-site.example/auto/versions-06.xml";
    
    public const string InetChangeLog = "http://www.product-site.example/auto/log-09-{0}.xml";

    #endregion Paths

    public static void GoCyroRoWebsite()
      {
      Launch(GetCyroRoWebSite());
      }

    #region Obtainers

    /// <summary>
    /// Only Win32Exception triggers the second attempt. Other exceptions, and any failure of the
    /// second Process.Start, reach the caller.
    /// </summary>
    static void Launch(string webSite)
      {
      try
        {
        System.Diagnostics.Process.Start(webSite); 
        }
      catch (System.ComponentModel.Win32Exception)
        {
        // Mono 6.8 finds the desktop's xdg-open for a URL but never starts it; start it directly.
        System.Diagnostics.Process.Start("xdg-open", webSite);
        }
      }
    
    static string GetCyroRoWebSite()
      {
      return @"http://www.product-site.example/";
      }

    #endregion Obtainers
    }

  public static class HelpCenter
    {
    /// <summary>
    /// Set while a help request runs. A call that arrives before the earlier one finishes returns
    /// at once. The finally blocks clear the flag even if showing the message throws.
    /// </summary>
    static bool handlingHelpcommand;

    public static void TableOfContents()
      {
      if(handlingHelpcommand)
        return;

      try
        {
        handlingHelpcommand = true;

        NoHelpForBetaMessage();
        }
      finally
        {
        handlingHelpcommand = false;
        }
      }

    /// <summary>
    /// Casts the enum to int. Both overloads ignore topicId and show the same message.
    /// </summary>
    public static void ShowTopic(HelpCenterId topicId)
      {
      ShowTopic((int)topicId);
      }

    static void NoHelpForBetaMessage()
      {
      DialogBoxCenter.TextInfo(TextResx.Help_NoHelpForBeta);
      }

    public static void ShowTopic(int topicId)
      {
      if(handlingHelpcommand)
        return;

      try
        {
        handlingHelpcommand = true;

        NoHelpForBetaMessage();
        }
      finally
        {
        handlingHelpcommand = false;
        }
      }
    }
  }
