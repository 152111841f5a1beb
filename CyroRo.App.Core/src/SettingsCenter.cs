/*
 * Holds the application's user settings in private fields, exposes them as properties, and stores
 * them as an XML document. Property setters go through CompareAndSet, so a field is written and a
 * change event raised only when the new value differs from the old one. Each event either calls
 * EventProvider.Settings at once or, between SettingsLock and SettingsUnlock, is recorded as an
 * EventMemory bit and replayed once on unlock. LoadConfiguration reads each value by element name
 * from the settings file straight into the fields, raising no events, and falls back to defaults
 * when the file cannot be read. SaveSettings writes a fresh document in the same layout, with the
 * four window configurations and the recent database list each under its own child element.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using Soldetix.Raldalor;
using Soldetix.Raldalor.Types;
using CyroRo.Server;
using System.Text;
using CyroRo.App.Settings;

namespace CyroRo.App
{
	/// <summary>
	/// The instance is built only through the internal constructor, and its fields change only
	/// through SetDefaultValues, LoadConfiguration or the property setters.
	/// </summary>
	public sealed class SettingsCenter
	{
		#region singleton methods

		/// <summary>
		/// Creates the window configurations and the recent database list before calling
		/// SetDefaultValues, because SetDefaultValues calls SetDefaultValues on each of them and
		/// would hit a null property otherwise. No file is read here; LoadConfiguration must be
		/// called afterwards to apply stored values.
		/// </summary>
		internal SettingsCenter()
		{
			WinCfgMain = new WinConfigMain();
			WinCfgJobPad = new WinConfigJobPad();
			WinCfgStatistics = new WinConfigStatistics();
			WinCfgWorkItems = new WinConfigWorkItems();
			RecentDbList = new RecentDbList();
			SetDefaultValues();
		}

		#endregion singleton methods

		#region configuration names

		/// <summary>
		/// Element names of the top-level settings under the document root. LoadConfigurationOwn
		/// and SaveConfigurationOwn find values by these exact names, so renaming one makes the
		/// value in an existing file unreadable, and the field then keeps its prior value.
		/// </summary>
		private const string SettingNameHelpLanguage = "helplanguage";
		private const string SettingNameReviewActivityJobPad = "reviewactivityjobpad";
		private const string SettingNameReviewActivitySysTray = "reviewactivitysystray";
		private const string SettingNameReviewActivityTaskTree = "reviewactivitytasktree";
		private const string SettingNameReviewActivityWorkItems = "reviewactivityworkitems";
		private const string SettingNameActivitySingleDay = "activitysingleday";

		private const string SettingNameLastDb = "lastdatabase";
		private const string SettingNameDbOpenWarnRunning = "dbopenwarnifrunning";
		private const string SettingNameOnlyRestoreLastDb = "autoonlylastdb";
		private const string SettingNameRestoreEnvironmentNew = "restoreenvironmentnew";

		private const string SettingNameMinimizeOnClose = "minimizeonclose";

		private const string SettingNameAppLanguage = "applanguage";
		private const string SettingNameDbOpenWarnMinutes = "dbopenwarnminutes";

		private const string SettingNameFmtActivitySecs = "fmtactivitysecs";
		private const string SettingNameFmtActivityStatusSecs = "fmtactivitystatussecs";
		private const string SettingNameFmtStatisticsSecs = "fmtstatisticssecs";
		private const string SettingNameFmtStatisticsDays = "fmtstatisticsdays";

		private const string SettingNameRemindEveryMinCheck = "remeverymincheck";
		private const string SettingNameRemindTooLateCheck = "remtoolatecheck";
		private const string SettingNameRemindTooLongCheck = "remtoolongcheck";

		private const string SettingNameSysTray = "systraysupport";
		private const string SettingNameRemindEveryMinMins = "remeveryminmins";
		private const string SettingNameRemindTooLongMins = "remtoolongmins";
		private const string SettingNameRemindTooLateTime = "remtoolatetime";
		private const string SettingNameMaxRecentDatabases = "genmaxrecentdb";

		private const string SettingNameJobPadRegular = "jobpadregular";
		private const string SettingNameStatisticsDropDownCalendar = "statisticsdropdown";

		private const string SettingNameDateTimeFormatter = "dtformatter";
		private const string SettingNameActivityDropDownCalendar = "activitydropdown";

		private const string SettingNameLastExport = "lastexport";

		private const string SettingNameCreateTimeOnStatusStatistics = "createtimestatstatistics";

		/// <summary>
		/// Stored text for these policies is the enum member name written by SaveEnum, and LoadEnum
		/// accepts only such names.
		/// </summary>
		private const string SettingNameRunningTaskCloseDb = "dbpolicyrunntask_closedb";
		private const string SettingNameRunningTaskExitApp = "dbpolicyrunntask_exitapp";
		private const string SettingNameRunningTaskShutDown = "dbpolicyrunntask_shutdown";
		private const string SettingPolicyDelTask = "dbpolicydeltask";
		private const string SettingPolicyShortJob = "dbpolicyshortactivity";
		private const string SettingPolicyCancelJob = "dbpolicyjobcancel";
		private const string SettingPolicyDelWorkItem = "dbpolicydelactivity";
		private const string SettingShortJobThreshold = "dbshortactivitythreshold";
		private const string SettingPolicyQuantumFormula = "dbpolicyquantumformula";
		private const string SettingPolicyTimeQuantum = "dbpolicytimequantum";
		private const string SettingNameFmtStatisticsDayLength = "fmtstatisticsdaylength";

		#endregion configuration names

		#region window node index names

		/// <summary>
		/// Child elements holding each window's state. The loader finds them with SelectSingleNode
		/// and the saver creates them with CreateNode, so both sides must use the same names.
		/// </summary>
		private const string WindowIxMain = "win_main";
		private const string WindowIxJobPad = "win_jobpad";
		private const string WindowIxProjectsTasks = "win_projects_tasks";
		private const string WindowIxStatistics = "win_stats";
		private const string WindowIxWorkItems = "win_activityrec";

		#endregion window node index names

		#region window node fields

		/// <summary>
		/// Element names inside a window node. SaveCore writes the first eight for every window;
		/// the rest are written only by the window types that own that data.
		/// </summary>
		private const string WnCoreValidCore = "validcore";
		private const string WnCoreValidData = "validdata";
		private const string WnCoreIsOpen = "isopen";
		private const string WnCoreWindowState = "winstate";
		private const string WnCoreLocationX = "locx";
		private const string WnCoreLocationY = "locy";
		private const string WnCoreClientSizeX = "sizex";
		private const string WnCoreClientSizeY = "sizey";
		private const string WnLastViewRegular = "lastviewregular";
		private const string WnTaskTree = "tasktree";
		private const string WnListView = "listviewwidths";
		private const string WnHonorQuantum = "honorquantum";
		private const string WnSortByName = "sortbyname";
		private const string WnSingleDayMode = "singledaymode";
		private const string WnDateFrom = "datefrom";
		private const string WnDateTo = "dateto";
		private const string WnFilterComment = "filter_comment";
		private const string WnFilterTaskName = "filter_taskname";

		#endregion window node fields

		#region non-public configuration names

		/// <summary>
		/// The recent database list is stored as one lastdatabaselist element with a
		/// lastdatabasepath child per entry. LoadConfigurationRecentDb selects the entries with the
		/// path built from these two names.
		/// </summary>
		private const string SettingNameRecentDbList = "lastdatabaselist";
		private const string SettingNameRecentDbPath = "lastdatabasepath";

		#endregion non-public configuration names

		#region value serialization constants

		/// <summary>
		/// Booleans are stored as exactly these strings. LoadBool rejects any other text, such as
		/// "true" or " 1", and leaves the field unchanged.
		/// </summary>
		private const string BoolValueFalse = "0";
		private const string BoolValueTrue = "1";

		#endregion value serialization constants

		#region public constants

		/// <summary>
		/// Bounds that NormalizeMaxRecentDatabases applies to the magnitude of MaxRecentDatabases;
		/// the sign of the value is kept.
		/// </summary>
		public const int DefaultMaxRecentDatabases = 4;
		public const int MaxMaxRecentDatabases = 9;
		public const int MinMaxRecentDatabases = 1;

		#endregion public constants

		#region private fields

		string _helpLanguageCode;
		string _databaseLastUsed;
		string _appLanguageCode;
		string _datetimeFormatter;
		string _lastExportSettings;

		PolicyRunningTask _policyRunningTask_CloseDb;
		PolicyRunningTask _policyRunningTask_ExitApp;
		PolicyRunningTask _policyRunningTask_ShutDown;
		PolicyDeleteTask _policyDeleteTask;
		PolicyShortJob _policyShortJob;
		PolicyDeleteWorkItem _policyDeleteWorkItem;
		PolicyCancelJob _policyCancelJob;
		PolicyQuantumFormula _policyQuantumFormula;
		PolicyTimeQuantum _policyTimeQuantum;

		PolicySysTray _sysTraySupportEx;

		/// <summary>
		/// A time of day for the too-late reminder. Only its hours, minutes and seconds are saved,
		/// as six digits HHMMSS.
		/// </summary>
		TimeSpan _remindTooLateTime;

		ushort _fmtStatisticsDayLength;
		ushort _shortJobThreshold;
		int _remindTooLongMins;
		int _genMaxRecentDatabases;
		int _remindEveryMinMins;
		int _dbOpenWarnMinutes;

		bool _fmtActivitySeconds;
		bool _fmtActivityStatusSeconds;
		bool _fmtStatisticsDays;
		bool _fmtStatisticsSeconds;

		bool _remindTooLateCheck;
		bool _remindTooLongCheck;
		bool _remindEveryMinCheck;

		bool _minimizeOnCloseButton;

		bool _windowJobPadRegular;

		bool _winActivitySingleDay;
		bool _winActivityDropDownCalendar;

		bool _createTimeOnStatusStatistics;

		bool _winStatisticsDropDownCalendar;

		bool _dbReviewActivityWhenFromJobPad;
		bool _dbReviewActivityWhenFromSysTray;
		bool _dbReviewActivityWhenFromTaskTree;
		bool _dbReviewActivityWhenFromWorkItems;

		bool _restoreEnvironmentNew;
		bool _startOnlyRestoreLastDb;
		bool _dbOpenWarnIfRunning;

		/// <summary>
		/// True between SettingsLock and SettingsUnlock. While it is set, the On...Changed handlers
		/// record their event in eventMemory instead of raising it.
		/// </summary>
		bool fSettingsOpen;
		/// <summary>
		/// Events deferred while settings are locked. Each bit is raised at most once on unlock,
		/// however many setters reported it.
		/// </summary>
		EventMemory eventMemory;

		/// <summary>
		/// Each member is a distinct power of two, so several deferred events combine into one
		/// value with |= and are tested one by one with &amp;.
		/// </summary>
		[Flags]
		private enum EventMemory
		{
			None = 0,
			ActivityDropDown = 1,
			ActivitySecs = 2,
			ActivityStatusSecs = 4,
			DateTimeFormatter = 8,
			JobPadRegular = 16,
			MaxRecentDatabases = 32,
			NotificationGroup = 64,
			StatisticsDropDown = 128,
			StatisticsSecs = 256,
			SysTraySupport = 512,
			TimeQuantumOrFormula = 1024,
			ShowCreateTime = 2048,
		}

		#endregion private fields

		#region properties: access

		/// <summary>
		/// Every setter in this region except LastExportSettings goes through CompareAndSet, so
		/// assigning the value already stored neither writes the field nor raises an event.
		/// </summary>
		public string HelpLanguageCode
		{
			get { return _helpLanguageCode; }
			set
			{
				CompareAndSet(ref _helpLanguageCode, value);
			}
		}

		public bool ReviewActivityWhenFromJobPad
		{
			get { return _dbReviewActivityWhenFromJobPad; }
			set
			{
				CompareAndSet(ref _dbReviewActivityWhenFromJobPad, value);
			}
		}

		public bool ReviewActivityWhenFromSysTray
		{
			get { return _dbReviewActivityWhenFromSysTray; }
			set
			{
				CompareAndSet(ref _dbReviewActivityWhenFromSysTray, value);
			}
		}

		public bool ReviewActivityWhenFromTaskTree
		{
			get { return _dbReviewActivityWhenFromTaskTree; }
			set
			{
				CompareAndSet(ref _dbReviewActivityWhenFromTaskTree, value);
			}
		}

		public bool ReviewActivityWhenFromWorkItems
		{
			get { return _dbReviewActivityWhenFromWorkItems; }
			set
			{
				CompareAndSet(ref _dbReviewActivityWhenFromWorkItems, value);
			}
		}

		public bool ActivitySingleDayMode
		{
			get { return _winActivitySingleDay; }
			set
			{
				CompareAndSet(ref _winActivitySingleDay, value);
			}
		}

		public string DatabaseLastUsed
		{
			get { return _databaseLastUsed; }
			set
			{
				CompareAndSet(ref _databaseLastUsed, value);
			}
		}

		public bool MinimizeOnClose
		{
			get { return _minimizeOnCloseButton; }
			set
			{
				CompareAndSet(ref _minimizeOnCloseButton, value);
			}
		}

		public bool DbOpenWarnIfRunning
		{
			get { return _dbOpenWarnIfRunning; }
			set { CompareAndSet(ref _dbOpenWarnIfRunning, value); }
		}

		public bool RestoreEnvironment
		{
			get { return _restoreEnvironmentNew; }
			set { CompareAndSet(ref _restoreEnvironmentNew, value); }
		}

		public bool StartOnlyRestoreLastDb
		{
			get { return _startOnlyRestoreLastDb; }
			set { CompareAndSet(ref _startOnlyRestoreLastDb, value); }
		}

		public string AppLanguageCode
		{
			get { return _appLanguageCode; }
			set
			{
				CompareAndSet(ref _appLanguageCode, value);
			}
		}

		public int DbOpenWarnMinutes
		{
			get { return _dbOpenWarnMinutes; }
			set { CompareAndSet(ref _dbOpenWarnMinutes, value); }
		}

		public string LastExportSettings
		{
			get { return _lastExportSettings; }
			set
			{
				// Assigned directly, without CompareAndSet, so this setting never raises a change
				// event; SaveSettings still writes it.
				_lastExportSettings = value;
			}
		}

		public PolicyRunningTask PolicyRunningTaskCloseDb
		{
			get { return _policyRunningTask_CloseDb; }
			set
			{
				// Normalized before the comparison. Ask is allowed here, and any value other than
				// Cancel, Leave, Stop or Ask is stored as Leave.
				CompareAndSet(ref _policyRunningTask_CloseDb, NormalizeRunningTaskPolicy(value, true));
			}
		}

		public PolicyRunningTask PolicyRunningTaskExitApp
		{
			get { return _policyRunningTask_ExitApp; }
			set
			{
				CompareAndSet(ref _policyRunningTask_ExitApp, NormalizeRunningTaskPolicy(value, true));
			}
		}

		public PolicyRunningTask PolicyRunningTaskShutDown
		{
			get { return _policyRunningTask_ShutDown; }
			set
			{
				// Passes false, so Ask is not allowed for shutdown: assigning Ask stores Leave.
				CompareAndSet(ref _policyRunningTask_ShutDown, NormalizeRunningTaskPolicy(value, false));
			}
		}

		public PolicyDeleteTask PolicyDeleteTask
		{
			get { return _policyDeleteTask; }
			set
			{
				CompareAndSet(ref _policyDeleteTask, value);
			}
		}

		public ushort ShortJobThreshold
		{
			get { return _shortJobThreshold; }
			set { CompareAndSet(ref _shortJobThreshold, value); }
		}

		public PolicyShortJob PolicyShortJob
		{
			get { return _policyShortJob; }
			set { CompareAndSet(ref _policyShortJob, value); }
		}

		public PolicyDeleteWorkItem PolicyDeleteWorkItem
		{
			get { return _policyDeleteWorkItem; }
			set
			{
				CompareAndSet(ref _policyDeleteWorkItem, value);
			}
		}

		public PolicyCancelJob PolicyCancelJob
		{
			get { return _policyCancelJob; }
			set
			{
				CompareAndSet(ref _policyCancelJob, value);
			}
		}

		public bool FmtActivitySeconds
		{
			get { return _fmtActivitySeconds; }
			set
			{
				// Reports through OnActivitySecsChanged, which raises the event now or defers it
				// while settings are locked.
				CompareAndSet(ref _fmtActivitySeconds, value, OnActivitySecsChanged);
			}
		}

		public bool FmtActivityStatusSeconds
		{
			get { return _fmtActivityStatusSeconds; }
			set { CompareAndSet(ref _fmtActivityStatusSeconds, value, OnActivityStatusSecsChanged); }
		}

		public bool FmtStatisticsDays
		{
			get { return _fmtStatisticsDays; }
			set
			{
				// Shares OnStatisticsSecsChanged with FmtStatisticsSeconds and
				// FmtStatisticsDayLength, so a change to any of the three raises the same
				// statistics event, and at most once per unlock.
				CompareAndSet(ref _fmtStatisticsDays, value, OnStatisticsSecsChanged);
			}
		}

		public bool FmtStatisticsSeconds
		{
			get { return _fmtStatisticsSeconds; }
			set
			{
				CompareAndSet(ref _fmtStatisticsSeconds, value, OnStatisticsSecsChanged);
			}
		}

		public bool RemindEveryMinCheck
		{
			get { return _remindEveryMinCheck; }
			set
			{
				// All six reminder settings report through OnNotificationGroup, so listeners
				// receive a single event kind whichever reminder value changed.
				CompareAndSet(ref _remindEveryMinCheck, value, () => OnNotificationGroup());
			}
		}

		public bool RemindTooLateCheck
		{
			get { return _remindTooLateCheck; }
			set
			{
				CompareAndSet(ref _remindTooLateCheck, value, () => OnNotificationGroup());
			}
		}

		public bool RemindTooLongCheck
		{
			get { return _remindTooLongCheck; }
			set
			{
				CompareAndSet(ref _remindTooLongCheck, value, () => OnNotificationGroup());
			}
		}

		public PolicySysTray SysTraySupport
		{
			get { return _sysTraySupportEx; }
			set
			{
				CompareAndSet(ref _sysTraySupportEx, value, () => OnSysTraySupportChanged());
			}
		}

		public int RemindEveryMinMins
		{
			get { return _remindEveryMinMins; }
			set
			{
				CompareAndSet(ref _remindEveryMinMins, value, () => OnNotificationGroup());
			}
		}

		public int RemindTooLongMins
		{
			get { return _remindTooLongMins; }
			set
			{
				CompareAndSet(ref _remindTooLongMins, value, () => OnNotificationGroup());
			}
		}
		public TimeSpan RemindTooLateTime
		{
			get { return _remindTooLateTime; }
			set
			{
				CompareAndSet(ref _remindTooLateTime, value, () => OnNotificationGroup());
			}
		}

		public int MaxRecentDatabases
		{
			get { return _genMaxRecentDatabases; }
			set
			{
				// The value is clamped first and compared afterwards. With 9 stored, assigning 15
				// normalizes to 9, equals the stored value and raises no event.
				CompareAndSet(
					ref _genMaxRecentDatabases,
					NormalizeMaxRecentDatabases(value),
					() => OnMaxRecentDatabases());
			}
		}

		public bool WindowJobPadRegular
		{
			get { return _windowJobPadRegular; }
			set
			{
				CompareAndSet(ref _windowJobPadRegular, value, () => OnJobPadRegularChanged());
			}
		}

		public bool StatisticsDropDownCalendar
		{
			get { return _winStatisticsDropDownCalendar; }
			set
			{
				CompareAndSet(ref _winStatisticsDropDownCalendar, value, () => OnStatisticsDropDownChanged());
			}
		}

		public string DateTimeFormatter
		{
			get { return _datetimeFormatter; }
			set
			{
				CompareAndSet(ref _datetimeFormatter, value, OnDateTimeFormatterChanged);
			}
		}

		public bool ActivityDropDownCalendar
		{
			get { return _winActivityDropDownCalendar; }
			set
			{
				CompareAndSet(ref _winActivityDropDownCalendar, value, () => OnActivityDropDownChanged());
			}
		}

		public PolicyQuantumFormula PolicyQuantumFormula
		{
			get { return _policyQuantumFormula; }
			set
			{
				// Formula and quantum share one event, so the event alone does not say which of
				// the two changed.
				CompareAndSet(ref _policyQuantumFormula, value, () => OnTimeQuantumOrFormulaChanged());
			}
		}

		public PolicyTimeQuantum PolicyTimeQuantum
		{
			get { return _policyTimeQuantum; }
			set
			{
				CompareAndSet(ref _policyTimeQuantum, value, () => OnTimeQuantumOrFormulaChanged());
			}
		}

		public ushort FmtStatisticsDayLength
		{
			get { return _fmtStatisticsDayLength; }
			set
			{
				// A ushort, so values from 0 to 65535 are possible; no further range check is
				// applied here.
				CompareAndSet(ref _fmtStatisticsDayLength, value, OnStatisticsSecsChanged);
			}
		}

		public bool CreateTimeOnStatusStatistics
		{
			get { return _createTimeOnStatusStatistics; }
			set
			{
				CompareAndSet(ref _createTimeOnStatusStatistics, value, OnShowCreateTime);
			}
		}

		#endregion properties: access

		#region public interface

		/// <summary>
		/// Starts a batch of setting changes. It clears any remembered events, so SettingsUnlock
		/// replays only changes made from now on. Calls do not nest: a second lock clears the
		/// events recorded after the first.
		/// </summary>
		public void SettingsLock()
		{
			fSettingsOpen = true;
			eventMemory = EventMemory.None;
		}

		/// <summary>
		/// Ends the batch and raises each remembered event once, in the fixed order below rather
		/// than in the order the setters ran. Example: changing FmtStatisticsSeconds,
		/// RemindTooLongMins and RemindEveryMinMins while locked records StatisticsSecs and
		/// NotificationGroup, so only OnNotificationGroup and then OnStatisticsSecsChanged run.
		/// </summary>
		public void SettingsUnlock()
		{
			// Cleared before the replay, so the handlers called below take their direct branch and
			// raise the event instead of recording it again.
			fSettingsOpen = false;
			try
			{
				if ((eventMemory & EventMemory.ActivityDropDown) != 0)
				{
					OnActivityDropDownChanged();
				}

				if ((eventMemory & EventMemory.ActivitySecs) != 0)
				{
					OnActivitySecsChanged();
				}

				if ((eventMemory & EventMemory.ActivityStatusSecs) != 0)
				{
					OnActivityStatusSecsChanged();
				}

				if ((eventMemory & EventMemory.DateTimeFormatter) != 0)
				{
					OnDateTimeFormatterChanged();
				}

				if ((eventMemory & EventMemory.JobPadRegular) != 0)
				{
					OnJobPadRegularChanged();
				}

				if ((eventMemory & EventMemory.MaxRecentDatabases) != 0)
				{
					OnMaxRecentDatabases();
				}

				if ((eventMemory & EventMemory.NotificationGroup) != 0)
				{
					OnNotificationGroup();
				}

				if ((eventMemory & EventMemory.StatisticsDropDown) != 0)
				{
					OnStatisticsDropDownChanged();
				}

				if ((eventMemory & EventMemory.StatisticsSecs) != 0)
				{
					OnStatisticsSecsChanged();
				}

				if ((eventMemory & EventMemory.SysTraySupport) != 0)
				{
					OnSysTraySupportChanged();
				}

				if ((eventMemory & EventMemory.TimeQuantumOrFormula) != 0)
				{
					OnTimeQuantumOrFormulaChanged();
				}

				if ((eventMemory & EventMemory.ShowCreateTime) != 0)
				{
					OnShowCreateTime();
				}


			}
			finally
			{
				// Runs even when a handler throws. Events after the failing one are then dropped
				// rather than carried into the next batch.
				eventMemory = EventMemory.None;
			}
		}


		#endregion public interface

		#region change events

		/// <summary>
		/// Every On...Changed handler follows the same pattern: it records its bit while settings
		/// are locked, and otherwise calls the matching EventProvider.Settings method at once.
		/// </summary>
		void OnActivitySecsChanged()
		{
			if (fSettingsOpen)
			{
				eventMemory |= EventMemory.ActivitySecs;
			}
			else
			{
				EventProvider.Settings.Rs_DisplaySecsInWorkItems();
			}
		}

		void OnActivityStatusSecsChanged()
		{
			if (fSettingsOpen)
			{
				eventMemory |= EventMemory.ActivityStatusSecs;
			}
			else
			{
				EventProvider.Settings.Rs_DisplaySecsInStatus();
			}
		}

		void OnStatisticsSecsChanged()
		{
			if (fSettingsOpen)
			{
				eventMemory |= EventMemory.StatisticsSecs;
			}
			else
			{
				EventProvider.Settings.Rs_DisplaySecsInTasks();
			}
		}

		/// <summary>
		/// Called for any of the three reminder checks, the two minute intervals, or the too-late
		/// time.
		/// </summary>
		void OnNotificationGroup()
		{
			if (fSettingsOpen)
			{
				eventMemory |= EventMemory.NotificationGroup;
			}
			else
			{
				EventProvider.Settings.Rs_NotificationSettings();
			}
		}

		void OnSysTraySupportChanged()
		{
			if (fSettingsOpen)
			{
				eventMemory |= EventMemory.SysTraySupport;
			}
			else
			{
				EventProvider.Settings.Rs_SysTrayPolicy();
			}
		}

		void OnMaxRecentDatabases()
		{
			if (fSettingsOpen)
			{
				eventMemory |= EventMemory.MaxRecentDatabases;
			}
			else
			{
				EventProvider.Settings.Rs_NumberOfRecentDatabases();
			}
		}

		void OnJobPadRegularChanged()
		{
			if (fSettingsOpen)
			{
				eventMemory |= EventMemory.JobPadRegular;
			}
			else
			{
				EventProvider.Settings.Rs_TaskControllerWindowStyle();
			}
		}

		void OnStatisticsDropDownChanged()
		{
			if (fSettingsOpen)
			{
				eventMemory |= EventMemory.StatisticsDropDown;
			}
			else
			{
				EventProvider.Settings.Rs_DropDownPickersInTasks();
			}
		}

		void OnDateTimeFormatterChanged()
		{
			if (fSettingsOpen)
			{
				eventMemory |= EventMemory.DateTimeFormatter;
			}
			else
			{
				EventProvider.Settings.Rs_LanguageCultureForDates();
			}
		}

		void OnActivityDropDownChanged()
		{
			if (fSettingsOpen)
			{
				eventMemory |= EventMemory.ActivityDropDown;
			}
			else
			{
				EventProvider.Settings.Rs_DropDownPickersInWorkItems();
			}
		}

		void OnTimeQuantumOrFormulaChanged()
		{
			if (fSettingsOpen)
			{
				eventMemory |= EventMemory.TimeQuantumOrFormula;
			}
			else
			{
				EventProvider.Settings.Rs_TimeQuantumDefinition();
			}
		}

		void OnShowCreateTime()
		{
			if (fSettingsOpen)
			{
				eventMemory |= EventMemory.ShowCreateTime;
			}
			else
			{
				EventProvider.Settings.Rs_TaskCreateTimeShownInStatus();
			}
		}

		#endregion change events

		#region using window settings

		/// <summary>
		/// Resets this object's own fields, then each window configuration and the recent database
		/// list. Fields are assigned directly, so no change events are raised even when values
		/// differ from before.
		/// </summary>
		internal void SetDefaultValues()
		{
			SetDefaultValuesOwn();
			WinCfgMain.SetDefaultValues();
			WinCfgJobPad.SetDefaultValues();
			WinCfgStatistics.SetDefaultValues();
			WinCfgWorkItems.SetDefaultValues();
			RecentDbList.SetDefaultValues();
		}

		/// <summary>
		/// Writes the backing fields rather than the properties, so CompareAndSet and the
		/// normalizers are bypassed. The values chosen here already lie inside the ranges those
		/// normalizers produce.
		/// </summary>
		void SetDefaultValuesOwn()
		{
			_dbOpenWarnIfRunning = false;
			_dbReviewActivityWhenFromJobPad = false;
			_dbReviewActivityWhenFromSysTray = false;
			_dbReviewActivityWhenFromTaskTree = false;
			_dbReviewActivityWhenFromWorkItems = false;
			_remindEveryMinCheck = false;
			_remindTooLateCheck = false;
			_remindTooLongCheck = false;
			_restoreEnvironmentNew = false;
			_startOnlyRestoreLastDb = false;
			_winActivityDropDownCalendar = true;
			_winActivitySingleDay = false;
			_windowJobPadRegular = true;
			_winStatisticsDropDownCalendar = true;
			_minimizeOnCloseButton = false;


			// Strings start empty rather than null, because CompareAndSet calls CompareTo on the
			// stored value.
			_appLanguageCode = string.Empty;
			_datetimeFormatter = string.Empty;
			_helpLanguageCode = string.Empty;
			_lastExportSettings = string.Empty;
			_databaseLastUsed = string.Empty;

			_fmtStatisticsDayLength = 8;
			_shortJobThreshold = 0;
			_dbOpenWarnMinutes = 0;
			_remindEveryMinMins = 5;
			_remindTooLongMins = 120;

			_fmtActivitySeconds = true;
			_fmtActivityStatusSeconds = true;
			_fmtStatisticsDays = false;
			_fmtStatisticsSeconds = true;

			_createTimeOnStatusStatistics = false;

			_policyDeleteTask = PolicyDeleteTask.AlwaysAsk;
			_policyShortJob = PolicyShortJob.RegisterAll;
			_policyCancelJob = PolicyCancelJob.AlwaysAsk;
			_policyDeleteWorkItem = PolicyDeleteWorkItem.AlwaysAsk;
			_policyQuantumFormula = PolicyQuantumFormula.Ceil;
			_policyTimeQuantum = PolicyTimeQuantum.Q1s;
			_policyRunningTask_CloseDb = PolicyRunningTask.Leave;
			_policyRunningTask_ExitApp = PolicyRunningTask.Leave;
			_policyRunningTask_ShutDown = PolicyRunningTask.Leave;
			_sysTraySupportEx = PolicySysTray.NoSysTraySupport;
			_genMaxRecentDatabases = DefaultMaxRecentDatabases;
			// Zero, meaning midnight, until a settings file supplies another time.
			_remindTooLateTime = TimeSpan.FromSeconds(0);
		}

		/// <summary>
		/// Window configurations are created once, in the constructor. Loading fills them in place
		/// and never replaces them.
		/// </summary>
		public WinConfigMain WinCfgMain
		{
			get;
			private set;
		}


		public WinConfigWorkItems WinCfgWorkItems
		{
			get;
			private set;
		}

		public WinConfigJobPad WinCfgJobPad
		{
			get;
			private set;
		}

		public WinConfigStatistics WinCfgStatistics
		{
			get;
			private set;
		}

		#endregion using window settings

		#region load and restore

		/// <summary>
		/// Uses &amp;= rather than &amp;&amp;, so every section is loaded even after an earlier one
		/// fails, and the result is true only if all of them succeed. For a missing window element,
		/// SelectSingleNode returns null. GetStrValue then throws inside that window loader, whose
		/// catch resets the window to defaults and returns false.
		/// </summary>
		bool LoadConfiguration(
			XmlNode node)
		{

			bool fOk = true;
			fOk &= LoadConfigurationOwn(node);
			fOk &= LoadConfigurationRecentDb(node);

			fOk &= LoadConfigurationWindow(node.SelectSingleNode(WindowIxJobPad), WinCfgJobPad);
			fOk &= LoadConfigurationWindow(node.SelectSingleNode(WindowIxMain), WinCfgMain);
			fOk &= LoadConfigurationWindow(node.SelectSingleNode(WindowIxStatistics), WinCfgStatistics);
			fOk &= LoadConfigurationWindow(node.SelectSingleNode(WindowIxWorkItems), WinCfgWorkItems);

			return fOk;
		}

		/// <summary>
		/// Reads straight into the backing fields, so no change events fire while loading. A
		/// missing or invalid bool, string, time or enum element leaves the field's current value.
		/// Numbers behave differently: TryParse sets its out argument to zero on failure, so "abc"
		/// for remeveryminmins stores 0.
		/// </summary>
		bool LoadConfigurationOwn(XmlNode configNode)
		{
			bool retVal = true;
			retVal &= LoadBool(configNode, ref _dbReviewActivityWhenFromJobPad, SettingNameReviewActivityJobPad);
			retVal &= LoadBool(configNode, ref _dbReviewActivityWhenFromSysTray, SettingNameReviewActivitySysTray);
			retVal &= LoadBool(configNode, ref _dbReviewActivityWhenFromTaskTree, SettingNameReviewActivityTaskTree);
			retVal &= LoadBool(configNode, ref _dbReviewActivityWhenFromWorkItems, SettingNameReviewActivityWorkItems);
			retVal &= LoadBool(configNode, ref _dbOpenWarnIfRunning, SettingNameDbOpenWarnRunning);
			retVal &= LoadBool(configNode, ref _remindEveryMinCheck, SettingNameRemindEveryMinCheck);
			retVal &= LoadBool(configNode, ref _remindTooLateCheck, SettingNameRemindTooLateCheck);
			retVal &= LoadBool(configNode, ref _remindTooLongCheck, SettingNameRemindTooLongCheck);
			retVal &= LoadBool(configNode, ref _restoreEnvironmentNew, SettingNameRestoreEnvironmentNew);
			retVal &= LoadBool(configNode, ref _startOnlyRestoreLastDb, SettingNameOnlyRestoreLastDb);
			retVal &= LoadBool(configNode, ref _winActivityDropDownCalendar, SettingNameActivityDropDownCalendar);
			retVal &= LoadBool(configNode, ref _winActivitySingleDay, SettingNameActivitySingleDay);
			retVal &= LoadBool(configNode, ref _windowJobPadRegular, SettingNameJobPadRegular);
			retVal &= LoadBool(configNode, ref _winStatisticsDropDownCalendar, SettingNameStatisticsDropDownCalendar);
			retVal &= LoadBool(configNode, ref _minimizeOnCloseButton, SettingNameMinimizeOnClose);
			retVal &= LoadEnum(configNode, ref _sysTraySupportEx, SettingNameSysTray);
			retVal &= LoadInt(configNode, ref _remindEveryMinMins, SettingNameRemindEveryMinMins);
			retVal &= LoadInt(configNode, ref _remindTooLongMins, SettingNameRemindTooLongMins);
			retVal &= LoadInt(configNode, ref _genMaxRecentDatabases, SettingNameMaxRecentDatabases);
			retVal &= LoadInt(configNode, ref _dbOpenWarnMinutes, SettingNameDbOpenWarnMinutes);
			retVal &= LoadString(configNode, ref _datetimeFormatter, SettingNameDateTimeFormatter);
			retVal &= LoadString(configNode, ref _helpLanguageCode, SettingNameHelpLanguage);
			retVal &= LoadString(configNode, ref _appLanguageCode, SettingNameAppLanguage);
			retVal &= LoadTime(configNode, ref _remindTooLateTime, SettingNameRemindTooLateTime);
			retVal &= LoadString(configNode, ref _lastExportSettings, SettingNameLastExport);
			retVal &= LoadBool(configNode, ref _createTimeOnStatusStatistics, SettingNameCreateTimeOnStatusStatistics);

			retVal &= LoadEnum(configNode, ref _policyRunningTask_CloseDb, SettingNameRunningTaskCloseDb);
			retVal &= LoadEnum(configNode, ref _policyRunningTask_ExitApp, SettingNameRunningTaskExitApp);
			retVal &= LoadEnum(configNode, ref _policyRunningTask_ShutDown, SettingNameRunningTaskShutDown);
			retVal &= LoadString(configNode, ref _databaseLastUsed, SettingNameLastDb);
			retVal &= LoadEnum(configNode, ref _policyDeleteTask, SettingPolicyDelTask);
			retVal &= LoadEnum(configNode, ref _policyShortJob, SettingPolicyShortJob);
			retVal &= LoadEnum(configNode, ref _policyCancelJob, SettingPolicyCancelJob);
			retVal &= LoadEnum(configNode, ref _policyDeleteWorkItem, SettingPolicyDelWorkItem);
			retVal &= LoadInt(configNode, ref _shortJobThreshold, SettingShortJobThreshold);
			retVal &= LoadEnum(configNode, ref _policyQuantumFormula, SettingPolicyQuantumFormula);
			retVal &= LoadEnum(configNode, ref _policyTimeQuantum, SettingPolicyTimeQuantum);

			retVal &= LoadInt(configNode, ref _fmtStatisticsDayLength, SettingNameFmtStatisticsDayLength);
			retVal &= LoadBool(configNode, ref _fmtActivitySeconds, SettingNameFmtActivitySecs);
			retVal &= LoadBool(configNode, ref _fmtActivityStatusSeconds, SettingNameFmtActivityStatusSecs);
			retVal &= LoadBool(configNode, ref _fmtStatisticsDays, SettingNameFmtStatisticsDays);
			retVal &= LoadBool(configNode, ref _fmtStatisticsSeconds, SettingNameFmtStatisticsSecs);

			// Loaded values skip the setters' normalization, so it is applied here instead.
			// Example: a stored genmaxrecentdb of 0 takes the non-positive branch and becomes -1,
			// while 25 becomes 9.
			_genMaxRecentDatabases = NormalizeMaxRecentDatabases(_genMaxRecentDatabases);
			_policyRunningTask_CloseDb = NormalizeRunningTaskPolicy(_policyRunningTask_CloseDb, true);
			_policyRunningTask_ExitApp = NormalizeRunningTaskPolicy(_policyRunningTask_ExitApp, true);
			// Shutdown is normalized without user interaction, so a stored Ask becomes Leave.
			_policyRunningTask_ShutDown = NormalizeRunningTaskPolicy(_policyRunningTask_ShutDown, false);

			return retVal;
		}

		/// <summary>
		/// Writes into a root element that has no children yet. Each window and the recent list get
		/// their own child element, so the loaders can select them by name.
		/// </summary>
		void SaveConfiguration(XmlNode node)
		{
			SaveConfigurationOwn(node);
			SaveConfigurationRecentDb(CreateNode(node, SettingNameRecentDbList));

			SaveConfigurationWindow(CreateNode(node, WindowIxJobPad), WinCfgJobPad);
			SaveConfigurationWindow(CreateNode(node, WindowIxMain), WinCfgMain);
			SaveConfigurationWindow(CreateNode(node, WindowIxStatistics), WinCfgStatistics);
			SaveConfigurationWindow(CreateNode(node, WindowIxWorkItems), WinCfgWorkItems);
		}

		/// <summary>
		/// Writes the same names that LoadConfigurationOwn reads. Element order does not matter,
		/// because loading selects by name. A new setting needs a line both here and in
		/// LoadConfigurationOwn; otherwise it is never stored, or never read back.
		/// </summary>
		void SaveConfigurationOwn(XmlNode configNode)
		{
			SaveBool(configNode, _dbReviewActivityWhenFromJobPad, SettingNameReviewActivityJobPad);
			SaveBool(configNode, _dbReviewActivityWhenFromSysTray, SettingNameReviewActivitySysTray);
			SaveBool(configNode, _dbReviewActivityWhenFromTaskTree, SettingNameReviewActivityTaskTree);
			SaveBool(configNode, _dbReviewActivityWhenFromWorkItems, SettingNameReviewActivityWorkItems);
			SaveBool(configNode, _dbOpenWarnIfRunning, SettingNameDbOpenWarnRunning);
			SaveBool(configNode, _remindEveryMinCheck, SettingNameRemindEveryMinCheck);
			SaveBool(configNode, _remindTooLateCheck, SettingNameRemindTooLateCheck);
			SaveBool(configNode, _remindTooLongCheck, SettingNameRemindTooLongCheck);
			SaveBool(configNode, _restoreEnvironmentNew, SettingNameRestoreEnvironmentNew);
			SaveBool(configNode, _startOnlyRestoreLastDb, SettingNameOnlyRestoreLastDb);
			SaveBool(configNode, _winActivityDropDownCalendar, SettingNameActivityDropDownCalendar);
			SaveBool(configNode, _winActivitySingleDay, SettingNameActivitySingleDay);
			SaveBool(configNode, _windowJobPadRegular, SettingNameJobPadRegular);
			SaveBool(configNode, _winStatisticsDropDownCalendar, SettingNameStatisticsDropDownCalendar);
			SaveBool(configNode, _minimizeOnCloseButton, SettingNameMinimizeOnClose);
			SaveEnum(configNode, _sysTraySupportEx, SettingNameSysTray);
			SaveInt(configNode, _remindEveryMinMins, SettingNameRemindEveryMinMins);
			SaveInt(configNode, _remindTooLongMins, SettingNameRemindTooLongMins);
			SaveInt(configNode, _genMaxRecentDatabases, SettingNameMaxRecentDatabases);
			SaveInt(configNode, _dbOpenWarnMinutes, SettingNameDbOpenWarnMinutes);
			SaveString(configNode, _datetimeFormatter, SettingNameDateTimeFormatter);
			SaveString(configNode, _helpLanguageCode, SettingNameHelpLanguage);
			SaveString(configNode, _appLanguageCode, SettingNameAppLanguage);
			SaveTime(configNode, _remindTooLateTime, SettingNameRemindTooLateTime);
			SaveString(configNode, _lastExportSettings, SettingNameLastExport);
			SaveBool(configNode, _createTimeOnStatusStatistics, SettingNameCreateTimeOnStatusStatistics);

			SaveEnum(configNode, _policyRunningTask_CloseDb, SettingNameRunningTaskCloseDb);
			SaveEnum(configNode, _policyRunningTask_ExitApp, SettingNameRunningTaskExitApp);
			SaveEnum(configNode, _policyRunningTask_ShutDown, SettingNameRunningTaskShutDown);
			SaveEnum(configNode, _policyDeleteTask, SettingPolicyDelTask);
			SaveEnum(configNode, _policyShortJob, SettingPolicyShortJob);
			SaveEnum(configNode, _policyCancelJob, SettingPolicyCancelJob);
			SaveEnum(configNode, _policyDeleteWorkItem, SettingPolicyDelWorkItem);
			SaveInt(configNode, _shortJobThreshold, SettingShortJobThreshold);
			SaveEnum(configNode, _policyQuantumFormula, SettingPolicyQuantumFormula);
			SaveEnum(configNode, _policyTimeQuantum, SettingPolicyTimeQuantum);

			SaveInt(configNode, _fmtStatisticsDayLength, SettingNameFmtStatisticsDayLength);
			SaveBool(configNode, _fmtActivitySeconds, SettingNameFmtActivitySecs);
			SaveBool(configNode, _fmtActivityStatusSeconds, SettingNameFmtActivityStatusSecs);
			SaveBool(configNode, _fmtStatisticsDays, SettingNameFmtStatisticsDays);
			SaveBool(configNode, _fmtStatisticsSeconds, SettingNameFmtStatisticsSecs);

			SaveString(configNode, _databaseLastUsed, SettingNameLastDb);
		}

		/// <summary>
		/// Reads the fields shared by every window. okStatus carries the result of the caller's
		/// window-specific reads, and when it is false ValidData is cleared. When any read here
		/// fails, ValidCore is cleared, overriding whatever the file stored for that flag.
		/// </summary>
		bool LoadCore(XmlNode node, WinConfig winConfig, bool okStatus)
		{
			// One buffer serves all four coordinates. If an element is missing, LoadInt leaves
			// value unchanged, so the previous coordinate is copied into this one; non-numeric
			// text sets it to 0. In both cases fOk becomes false and ValidCore is cleared below.
			int value = 0;

			bool fOk = true;
			fOk &= LoadBool(node, ref winConfig.ValidCore, WnCoreValidCore);
			fOk &= LoadBool(node, ref winConfig.ValidData, WnCoreValidData);
			fOk &= LoadBool(node, ref winConfig.IsWinOpen, WnCoreIsOpen);
			fOk &= LoadEnum(node, ref winConfig.State, WnCoreWindowState);

			fOk &= LoadInt(node, ref value, WnCoreLocationX);
			winConfig.Location.X = value;
			fOk &= LoadInt(node, ref value, WnCoreLocationY);
			winConfig.Location.Y = value;

			fOk &= LoadInt(node, ref value, WnCoreClientSizeX);
			winConfig.ClientSize.Width = value;
			fOk &= LoadInt(node, ref value, WnCoreClientSizeY);
			winConfig.ClientSize.Height = value;

			if (!fOk)
			{
				winConfig.ValidCore = false;
			}

			if (!okStatus)
			{
				winConfig.ValidData = false;
			}

			return fOk;
		}

		/// <summary>
		/// Writes the shared fields as they are, including both Valid flags, so they round-trip
		/// through LoadCore.
		/// </summary>
		void SaveCore(XmlNode node, WinConfig wnd)
		{
			SaveBool(node, wnd.ValidCore, WnCoreValidCore);
			SaveBool(node, wnd.ValidData, WnCoreValidData);
			SaveBool(node, wnd.IsWinOpen, WnCoreIsOpen);
			SaveEnum(node, wnd.State, WnCoreWindowState);

			SaveInt(node, wnd.Location.X, WnCoreLocationX);
			SaveInt(node, wnd.Location.Y, WnCoreLocationY);

			SaveInt(node, wnd.ClientSize.Width, WnCoreClientSizeX);
			SaveInt(node, wnd.ClientSize.Height, WnCoreClientSizeY);
		}


		#region main window configuration functions

		/// <summary>
		/// The main window has no fields of its own, so okStatus is true and ValidData depends only
		/// on the value in the file. Any exception, such as the null node of a missing element,
		/// resets this window to defaults.
		/// </summary>
		bool LoadConfigurationWindow(XmlNode node, WinConfigMain winCfgMain)
		{
			try
			{
				return LoadCore(node, winCfgMain, true);
			}
			catch
			{
				// Resets only this window, so the other sections that LoadConfiguration loads keep
				// their values.
				winCfgMain.SetDefaultValues();
				return false;
			}
		}

		#endregion main window configuration functions

		#region statistics window configuration functions

		/// <summary>
		/// Window-specific values are read first so their combined result can be passed to LoadCore
		/// as okStatus. LoadCore's own result is then added with &amp;=, so the method returns true
		/// only if both parts succeed.
		/// </summary>
		bool LoadConfigurationWindow(XmlNode node, WinConfigStatistics winCfgStatistics)
		{
			try
			{
				bool fOk = true;
				fOk &= LoadBool(node, ref WinCfgStatistics.HonorQuantum, WnHonorQuantum);
				fOk &= LoadDate(node, ref WinCfgStatistics.FromDate, WnDateFrom);
				fOk &= LoadDate(node, ref WinCfgStatistics.ToDate, WnDateTo);
				// When the tasktree element is missing, LoadTaskTree passes null to
				// DecodeFromString, and what that call returns decides fOk.
				fOk &= LoadTaskTree(node, WinCfgStatistics.TreeMap, WnTaskTree);
				fOk &= LoadCore(node, winCfgStatistics, fOk);
				return fOk;
			}
			catch
			{
				winCfgStatistics.SetDefaultValues();
				return false;
			}
		}

		#endregion statistics window configuration functions

		#region activity window configuration functions

		/// <summary>
		/// Same order as the statistics loader: the work item fields first, then LoadCore with
		/// their combined result.
		/// </summary>
		bool LoadConfigurationWindow(XmlNode node, WinConfigWorkItems winCfgWorkItems)
		{
			try
			{
				bool fOk = true;
				fOk &= LoadBool(node, ref winCfgWorkItems.HonorQuantum, WnHonorQuantum);
				fOk &= LoadBool(node, ref winCfgWorkItems.SortByName, WnSortByName);
				fOk &= LoadBool(node, ref winCfgWorkItems.SingleDayMode, WnSingleDayMode);
				fOk &= LoadDate(node, ref winCfgWorkItems.DateFrom, WnDateFrom);
				fOk &= LoadDate(node, ref winCfgWorkItems.DateTo, WnDateTo);
				fOk &= LoadString(node, ref WinCfgWorkItems.FilterComment, WnFilterComment);
				fOk &= LoadString(node, ref WinCfgWorkItems.FilterTaskName, WnFilterTaskName);

				// Returns false for an empty column list, so a window saved without column widths
				// reloads with ValidData cleared.
				fOk &= LoadListViewColumns(node, winCfgWorkItems.LvSettings, WnListView);

				fOk &= LoadCore(node, winCfgWorkItems, fOk);
				return fOk;
			}
			catch
			{
				winCfgWorkItems.SetDefaultValues();
				return false;
			}
		}

		#endregion activity window configuration functions

		#region jobpad window configuration functions

		/// <summary>
		/// Only LastViewRegular is read before the core fields, and its result becomes okStatus for
		/// LoadCore.
		/// </summary>
		bool LoadConfigurationWindow(XmlNode node, WinConfigJobPad winCfgJobPad)
		{
			try
			{
				bool fOk = true;
				fOk &= LoadBool(node, ref WinCfgJobPad.LastViewRegular, WnLastViewRegular);



				fOk &= LoadCore(node, winCfgJobPad, fOk);
				return fOk;
			}
			catch
			{
				winCfgJobPad.SetDefaultValues();
				return false;
			}
		}

		#endregion jobpad window configuration functions

		#region save window settings

		/// <summary>
		/// Each saver writes its window-specific elements first and the core fields last. Any order
		/// would load, because elements are found by name.
		/// </summary>
		void SaveConfigurationWindow(XmlNode node, WinConfigMain wndMain)
		{
			SaveCore(node, wndMain);
		}

		void SaveConfigurationWindow(XmlNode node, WinConfigJobPad wndJobPad)
		{
			SaveBool(node, wndJobPad.LastViewRegular, WnLastViewRegular);

			SaveCore(node, wndJobPad);
		}

		void SaveConfigurationWindow(XmlNode node, WinConfigStatistics wndStatistics)
		{
			SaveBool(node, wndStatistics.HonorQuantum, WnHonorQuantum);
			SaveDate(node, wndStatistics.FromDate, WnDateFrom);
			SaveDate(node, wndStatistics.ToDate, WnDateTo);

			// Stored as one string produced by the tree status object and read back by
			// LoadTaskTree.
			SaveTaskTree(node, wndStatistics.TreeMap, WnTaskTree);

			SaveCore(node, wndStatistics);
		}

		void SaveConfigurationWindow(XmlNode node, WinConfigWorkItems wndWorkItems)
		{
			SaveBool(node, wndWorkItems.HonorQuantum, WnHonorQuantum);
			SaveBool(node, wndWorkItems.SortByName, WnSortByName);
			SaveBool(node, wndWorkItems.SingleDayMode, WnSingleDayMode);
			SaveDate(node, wndWorkItems.DateFrom, WnDateFrom);
			SaveDate(node, wndWorkItems.DateTo, WnDateTo);
			SaveString(node, wndWorkItems.FilterComment, WnFilterComment);
			SaveString(node, wndWorkItems.FilterTaskName, WnFilterTaskName);

			SaveListViewColumns(node, wndWorkItems.LvSettings, WnListView);


			SaveCore(node, wndWorkItems);

		}


		#endregion save window settings

		#region additional configuration variables

		/// <summary>
		/// Filled by LoadConfigurationRecentDb and written back entry by entry by
		/// SaveConfigurationRecentDb.
		/// </summary>
		public RecentDbList RecentDbList { get; private set; }

		/// <summary>
		/// Writes one lastdatabasepath element per entry, in index order, with the path as its
		/// text. An empty list leaves the lastdatabaselist element empty.
		/// </summary>
		void SaveConfigurationRecentDb(XmlNode node)
		{
			for (int ix = 0; ix < RecentDbList.Count; ix++)
			{
				XmlNode nodeValue = CreateNode(node, SettingNameRecentDbPath);
				nodeValue.InnerText = RecentDbList[ix];
			}
		}

		/// <summary>
		/// Passes each stored path to AddInitialize in document order. Always reports success, even
		/// when the list element is absent and no entries are found.
		/// </summary>
		bool LoadConfigurationRecentDb(XmlNode node)
		{
			foreach (XmlNode nodeValue in node.SelectNodes(String.Format(@"./{0}/{1}", SettingNameRecentDbList, SettingNameRecentDbPath)))
			{
				RecentDbList.AddInitialize(nodeValue.InnerText);
			}
			return true;
		}

		#endregion additional configuration variables

		#endregion load and restore

		#region load and save functions

		/// <summary>
		/// Builds the whole document in memory first, so an error while building throws before
		/// LocationManager is called or the file is written. Every exception is swallowed, so
		/// callers get no signal that saving failed.
		/// </summary>
		public void SaveSettings()
		{
			try
			{
				XmlDocument doc = new XmlDocument();
				// Root element name. The loader accepts any root, since it starts from
				// DocumentElement.
				doc.LoadXml("<maplesettings />");
				SaveConfiguration(doc.DocumentElement);

				LocationManager.EnsureFileSettingsFolder();
				doc.Save(LocationManager.FileSettings);
			}
			catch
			{
				// Settings save failure may be ignored.
			}
		}

		/// <summary>
		/// A missing file or malformed XML throws, and every setting, window layout and the recent
		/// list are then reset to defaults. Problems with single values do not throw: they leave
		/// those values as they were, and the combined success flag of the private overload is
		/// discarded. No change events are raised.
		/// </summary>
		public void LoadConfiguration()
		{
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(LocationManager.FileSettings);
				XmlNode node = doc.DocumentElement;
				LoadConfiguration(node);
			}
			catch
			{
				SetDefaultValues();
			}
		}

		/// <summary>
		/// The element's text is whatever EncodeToString returns for the tree status.
		/// </summary>
		void SaveTaskTree(XmlNode parentNode, TaskTreeViewStatus tvs, String nodeName)
		{
			XmlNode node = CreateNode(parentNode, nodeName);
			node.InnerText = tvs.EncodeToString();
		}

		bool LoadTaskTree(XmlNode node, TaskTreeViewStatus tvs, String nodeName)
		{
			string value = GetStrValue(node, nodeName);
			return tvs.DecodeFromString(value);
		}

		/// <summary>
		/// Joins the widths with ';', so {120, 80, 200} gives "120;80;200". A null settings object
		/// or a null width array writes an empty element.
		/// </summary>
		void SaveListViewColumns(XmlNode node, ListViewSettings listViewSettings, String nodeName)
		{
			var sb = new StringBuilder(100);
			if (listViewSettings != null && listViewSettings.columnWidths != null)
			{
				for (int ix = 0; ix < listViewSettings.columnWidths.Length; ix++)
				{
					if (ix > 0)
					{
						sb.Append(';');
					}

					sb.Append(listViewSettings.columnWidths[ix].ToString());
				}
			}
			SaveString(node, sb.ToString(), nodeName);
		}

		/// <summary>
		/// Reverses SaveListViewColumns. A missing or empty element returns false without touching
		/// the widths, and "120;80;200" gives a three-element array. If int.Parse rejects any part,
		/// such as the empty part in "120;;200", the widths become null and the method returns
		/// false.
		/// </summary>
		bool LoadListViewColumns(XmlNode node, ListViewSettings listViewSettings, String nodeName)
		{
			string columnText = GetStrValue(node, nodeName);
			if (String.IsNullOrEmpty(columnText))
			{
				return false;
			}

			string[] columns = columnText.Split(';');
			listViewSettings.columnWidths = new int[columns.Length];
			try
			{
				for (int ix = 0; ix < columns.Length; ix++)
				{
					listViewSettings.columnWidths[ix] = int.Parse(columns[ix]);
				}
				return true;
			}
			catch
			{
				listViewSettings.columnWidths = null;
				return false;
			}
		}

		/// <summary>
		/// Every Save helper adds a new child element and replaces none. Saving one name twice on
		/// the same node writes it twice, and the loader sees only the first.
		/// </summary>
		void SaveString(XmlNode configNode, string stringValue, string configName)
		{
			XmlNode node = CreateNode(configNode, configName);
			node.InnerText = stringValue;
		}

		void SaveBool(XmlNode configNode, bool boolValue, string configName)
		{
			XmlNode node = CreateNode(configNode, configName);
			node.InnerText = boolValue ? BoolValueTrue : BoolValueFalse;
		}

		void SaveInt(XmlNode configNode, int intValue, string configName)
		{
			XmlNode node = CreateNode(configNode, configName);
			node.InnerText = intValue.ToString();
		}

		/// <summary>
		/// A null RaldalorInt is saved as empty text, which the matching LoadInt overload reads
		/// back as RaldalorInt.Null.
		/// </summary>
		void SaveInt(XmlNode configNode, RaldalorInt tpInt, string configName)
		{
			XmlNode node = CreateNode(configNode, configName);
			node.InnerText = tpInt.IsNotNull ? tpInt.ValueNative.ToString() : string.Empty;
		}

		void SaveInt(XmlNode configNode, ushort ushortValue, string configName)
		{
			XmlNode node = CreateNode(configNode, configName);
			node.InnerText = ushortValue.ToString();
		}

		/// <summary>
		/// Uses DateTime.ToBinary, which keeps the DateTimeKind together with the ticks. A null
		/// date is saved as empty text.
		/// </summary>
		void SaveDate(XmlNode configNode, RaldalorDate dateTime, string configName)
		{
			XmlNode node = CreateNode(configNode, configName);
			node.InnerText = dateTime.IsNotNull ? dateTime.ValueNative.ToBinary().ToString() : string.Empty;
		}

		/// <summary>
		/// Writes the member name through ToString, which LoadEnum needs, since it accepts names
		/// only.
		/// </summary>
		void SaveEnum<TEnum>(XmlNode configNode, TEnum enumValue, string configName) where TEnum : struct
		{
			XmlNode node = CreateNode(configNode, configName);
			node.InnerText = enumValue.ToString();
		}

		/// <summary>
		/// Writes HHMMSS from the Hours, Minutes and Seconds components, so 17:30:00 becomes
		/// "173000". Days and milliseconds are not written: 1 day 2 hours is saved as "020000".
		/// </summary>
		void SaveTime(XmlNode configNode, TimeSpan timeValue, string configName)
		{
			XmlNode node = CreateNode(configNode, configName);
			node.InnerText = String.Format("{0:00}{1:00}{2:00}",
				timeValue.Hours, timeValue.Minutes, timeValue.Seconds);
		}

		/// <summary>
		/// Creates the element in the node's own document before appending it. AppendChild throws
		/// for a node that belongs to a different document.
		/// </summary>
		XmlNode CreateNode(XmlNode nodeConfig, string configName)
		{
			XmlElement node = nodeConfig.OwnerDocument.CreateElement(configName);
			nodeConfig.AppendChild(node);
			return node;
		}

		/// <summary>
		/// Returns the text of the first child that matches configName, or null if there is none. A
		/// null node or an empty name throws instead, and this is how a missing window element
		/// reaches the catch blocks of the window loaders.
		/// </summary>
		string GetStrValue(XmlNode node, string configName)
		{
			if (node == null)
			{
				throw RaldalorAssert.ParameterIsNull("MapleConfiguration.GetStrValue", "node");
			}
			if (string.IsNullOrEmpty(configName))
			{
				throw RaldalorAssert.StringParameterIsNull("MapleConfiguration.GetStrValue", "configName");
			}

			// configName is used as an XPath expression relative to node, so a plain name selects
			// child elements with that name.
			XmlNode nodeValue = node.SelectSingleNode(configName);
			if (nodeValue == null)
			{
				return null;
			}

			return nodeValue.InnerText;
		}

		/// <summary>
		/// An element that exists but is empty counts as success and stores the empty string.
		/// </summary>
		bool LoadString(XmlNode configNode, ref string stringValue, string configName)
		{
			string value = GetStrValue(configNode, configName);
			if (value == null)
			{
				return false;
			}

			stringValue = value;
			return true;
		}

		bool LoadBool(XmlNode configNode, ref bool boolValue, string configName)
		{
			string value = GetStrValue(configNode, configName);
			if (value == null)
			{
				return false;
			}
			if (value != BoolValueFalse &&
				value != BoolValueTrue)
			{
				return false;
			}

			boolValue = value == BoolValueTrue;
			return true;
		}

		/// <summary>
		/// TryParse writes 0 into the field whenever parsing fails, so malformed text replaces the
		/// previous value; only a missing element leaves the field untouched.
		/// </summary>
		bool LoadInt(XmlNode configNode, ref int intValue, string configName)
		{
			string value = GetStrValue(configNode, configName);
			if (value == null)
			{
				return false;
			}
			return int.TryParse(value, out intValue);
		}

		/// <summary>
		/// Text outside 0 to 65535, such as "-1" or "70000", fails to parse and leaves 0 in the
		/// field.
		/// </summary>
		bool LoadInt(XmlNode configNode, ref ushort ushortValue, string configName)
		{
			string value = GetStrValue(configNode, configName);
			if (value == null)
			{
				return false;
			}

			return ushort.TryParse(value, out ushortValue);
		}

		/// <summary>
		/// Unlike the plain int overload, missing or empty text counts as success and stores
		/// RaldalorInt.Null.
		/// </summary>
		bool LoadInt(XmlNode configNode, ref RaldalorInt tpInt32Value, string configName)
		{
			string value = GetStrValue(configNode, configName);
			if (String.IsNullOrEmpty(value))
			{
				tpInt32Value = RaldalorInt.Null;
				return true;
			}

			int intValue;
			if (int.TryParse(value, out intValue))
			{
				tpInt32Value = (RaldalorInt)intValue;
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Reads the ToBinary form written by SaveDate. Missing or empty text means a null date and
		/// succeeds; text that long.Parse or FromBinary rejects returns false and keeps the old
		/// value.
		/// </summary>
		bool LoadDate(XmlNode configNode, ref RaldalorDate tpDate, string configName)
		{
			string value = GetStrValue(configNode, configName);
			if (String.IsNullOrEmpty(value))
			{
				tpDate = RaldalorDate.Null;
				return true;
			}

			try
			{
				tpDate = (RaldalorDate)DateTime.FromBinary(long.Parse(value));
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// A plain DateTime has no null value, so missing or empty text fails and the field keeps
		/// its value.
		/// </summary>
		bool LoadDate(XmlNode configNode, ref DateTime tpDate, string configName)
		{
			string value = GetStrValue(configNode, configName);
			if (String.IsNullOrEmpty(value))
			{
				return false;
			}

			try
			{
				tpDate = DateTime.FromBinary(long.Parse(value));
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Expects exactly the six digits that SaveTime writes; "173000" gives 17*3600 + 30*60 + 0
		/// = 63000 seconds. The length check keeps all three Substring calls in range. Hours above
		/// 23 and minutes above 59 are rejected, while seconds up to 60 pass.
		/// </summary>
		bool LoadTime(XmlNode configNode, ref TimeSpan timeValue, string configName)
		{
			string value = GetStrValue(configNode, configName);
			if (value == null)
			{
				return false;
			}
			if (value.Length != 6)
			{
				return false;
			}

			try
			{
				int hour = int.Parse(value.Substring(0, 2));
				int minute = int.Parse(value.Substring(2, 2));
				int second = int.Parse(value.Substring(4, 2));

				if ((hour < 0) ||
					(hour > 23) ||
					(minute < 0) ||
					(minute > 59) ||
					(second < 0) ||
					(second > 60))
				{
					return false;
				}

				// Computed as whole seconds in long. The largest accepted input, 23:59:60, gives
				// exactly 86400 seconds.
				timeValue = TimeSpan.FromSeconds(
					(((long)hour) * 3600) +
					(((long)minute) * 60) +
					(second));
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Enum.IsDefined with a string checks member names, and does so case-sensitively. Numeric
		/// text or a different casing is therefore rejected before Enum.Parse, and the field stays
		/// unchanged.
		/// </summary>
		bool LoadEnum<EnumT>(XmlNode configNode, ref EnumT enumValue, string configName)
			where EnumT : struct
		{
			string value = GetStrValue(configNode, configName);
			if (value == null)
			{
				return false;
			}

			if (!Enum.IsDefined(typeof(EnumT), value))
			{
				return false;
			}

			enumValue = (EnumT)(Enum.Parse(typeof(EnumT), value));
			return true;
		}

		/// <summary>
		/// Writes the new value and runs procExtraHandler only when CompareTo reports a difference,
		/// so equal assignments do nothing. A null handler only skips the notification.
		/// </summary>
		void CompareAndSet<T>(ref T storage, T newValue, Action procExtraHandler)
			where T : IComparable
		{
			if (storage.CompareTo(newValue) != 0)
			{
				storage = newValue;
				if (procExtraHandler != null)
				{
					procExtraHandler();
				}
			}
		}

		void CompareAndSet<T>(ref T storage, T newValue)
			where T : IComparable
		{
			CompareAndSet(ref storage, newValue, null);
		}

		/// <summary>
		/// Keeps the sign and clamps the magnitude to 1 through 9. Examples: 12 gives 9, 3 stays 3,
		/// -20 gives -9, -5 stays -5, and 0 takes the non-positive branch and becomes -1.
		/// </summary>
		int NormalizeMaxRecentDatabases(int mrd)
		{
			if (mrd > 0)
			{
				if (mrd > MaxMaxRecentDatabases)
				{
					return MaxMaxRecentDatabases;
				}
				if (mrd < MinMaxRecentDatabases)
				{
					return MinMaxRecentDatabases;
				}
				return mrd;
			}

			if (mrd < -MaxMaxRecentDatabases)
			{
				return -MaxMaxRecentDatabases;
			}
			if (mrd > -MinMaxRecentDatabases)
			{
				return -MinMaxRecentDatabases;
			}

			return mrd;
		}

		/// <summary>
		/// Cancel, Leave and Stop are accepted in every case, and Ask only when
		/// userInteractionAllowed is true. Anything else, including undefined numbers cast to the
		/// enum, becomes Leave.
		/// </summary>
		static PolicyRunningTask NormalizeRunningTaskPolicy(PolicyRunningTask policy, bool userInteractionAllowed)
		{
			if ((policy == PolicyRunningTask.Cancel) ||
				(policy == PolicyRunningTask.Leave) ||
				(policy == PolicyRunningTask.Stop))
			{
				return policy;
			}

			if ((userInteractionAllowed) &&
				(policy == PolicyRunningTask.Ask))
			{
				return policy;
			}

			return PolicyRunningTask.Leave;
		}
		#endregion load and save functions
	}
}
