/*
 * Static events that settings and licensing code raise to tell subscribers that a value changed.
 * Subscribers attach with += and, because the events are static, stay attached for the life of the
 * process unless they are removed. Each Rs_ method raises its event, and does nothing when no
 * handler is attached.
 */
using System;

namespace CyroRo.App
  {
  public static class EventProvider
    {
    public static class Settings
      {
      #region Directly SettingsEventSource

      public static event Action DisplaySecsInStatus;
      public static event Action DisplaySecsInTasks;
      public static event Action DisplaySecsInWorkItems;
      public static event Action DropDownPickerInTasks;
      public static event Action DropDownPickerInWorkItems;
      /// <summary>
      /// Rs_LanguageCultureForDates raises these two events in order, so all
      /// LanguageCultureForDates1 handlers run before any LanguageCultureForDates2 handler.
      /// FormattingCenter resets its cached date culture on the first event, so handlers of the
      /// second event find the reset already done.
      /// </summary>
      public static event Action LanguageCultureForDates1;
      public static event Action LanguageCultureForDates2;
      public static event Action NotificationSettings;
      public static event Action NumberOfRecentDatabases;
      public static event Action SysTrayPolicy;
      public static event Action TaskControllerWindowStyle;
      public static event Action TaskCreateTimeShownInStatus;
      public static event Action TimeQuantumDefinition;

      /// <summary>
      /// The null check prevents a NullReferenceException when no handler is attached. These
      /// raisers are internal, while Rs_LicenseChanged is public.
      /// </summary>
      internal static void Rs_DisplaySecsInStatus() { if(DisplaySecsInStatus != null) DisplaySecsInStatus(); }
      internal static void Rs_DisplaySecsInTasks() { if(DisplaySecsInTasks != null) DisplaySecsInTasks(); }
      internal static void Rs_DisplaySecsInWorkItems() { if(DisplaySecsInWorkItems != null) DisplaySecsInWorkItems(); }
      internal static void Rs_DropDownPickersInTasks() { if(DropDownPickerInTasks != null) DropDownPickerInTasks(); }
      internal static void Rs_DropDownPickersInWorkItems() { if(DropDownPickerInWorkItems != null) DropDownPickerInWorkItems(); }
      internal static void Rs_LanguageCultureForDates()
        {
        if(LanguageCultureForDates1 != null) LanguageCultureForDates1();
        if(LanguageCultureForDates2 != null) LanguageCultureForDates2();
        }
      internal static void Rs_NotificationSettings() { if(NotificationSettings != null) NotificationSettings(); }
      internal static void Rs_NumberOfRecentDatabases() { if(NumberOfRecentDatabases != null) NumberOfRecentDatabases(); }
      internal static void Rs_SysTrayPolicy() { if(SysTrayPolicy != null) SysTrayPolicy(); }
      internal static void Rs_TaskControllerWindowStyle() { if(TaskControllerWindowStyle != null) TaskControllerWindowStyle(); }
      internal static void Rs_TaskCreateTimeShownInStatus() { if(TaskCreateTimeShownInStatus != null) TaskCreateTimeShownInStatus(); }
      internal static void Rs_TimeQuantumDefinition() { if(TimeQuantumDefinition != null) TimeQuantumDefinition(); }
      #endregion
      }

    public static class License
      {
      #region Directly LicensingEventSource

      /// <summary>
      ///   License change event. 
      /// </summary>
      public static event Action LicenseChanged;

      /// <summary>
      /// Public, so code outside this assembly can raise LicenseChanged too.
      /// </summary>
      public static void Rs_LicenseChanged() { if(LicenseChanged != null) LicenseChanged(); }
      #endregion
      }
    }
  }
