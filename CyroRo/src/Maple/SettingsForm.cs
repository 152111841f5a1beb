/*
 * Shows the application settings in a modal dialog and writes them back. LoadSettings copies
 * CoreCtx.Settings into controls on seven tabs, and SaveSettings parses them back into the same
 * object under SettingsLock. The Adjust helpers enable or disable the controls that depend on a
 * checkbox or radio. Each helper runs from that control's CheckedChanged handler and is also
 * called directly by LoadSettings. OK runs VerifyDialog, which marks bad inputs through
 * settingsError and closes with DialogResult.OK only when every check passes. The texts
 * SaveSettings parses are the ones VerifyDialog checks, and F1 or Help opens the topic for the
 * selected tab.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using CyroRo;
using CyroRo.App;

namespace Maple
{
    /// <summary>
    /// Prezentacja okna ustawień
    /// </summary>
    public class SettingsForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabGeneral;
        private System.Windows.Forms.TabPage tabSysTray;
        private System.Windows.Forms.GroupBox gbSysTray;
        private System.Windows.Forms.RadioButton stSupportReg;
        private System.Windows.Forms.RadioButton stSupportSt;
        private System.Windows.Forms.RadioButton stSupportAlways;
        private System.Windows.Forms.GroupBox gbTaskBar;
        private System.Windows.Forms.RadioButton tbSupportNever;
        private System.Windows.Forms.RadioButton tbSupportMinimized;
        private System.Windows.Forms.RadioButton tbSupportAlways;
        private System.Windows.Forms.GroupBox gbConfirmations;
        private System.Windows.Forms.ComboBox cmbAskJobCancel;
        private System.Windows.Forms.ComboBox cmbAskDelActivity;
        private System.Windows.Forms.ComboBox cmbAskDelTask;
        private System.Windows.Forms.Label lblAskJobCancel;
        private System.Windows.Forms.Label lblAskDelActivity;
        private System.Windows.Forms.Label lblAskDelTask;
        private System.Windows.Forms.CheckBox chkRestoreEnv;
        private System.Windows.Forms.TabPage tabConfirm;
        private System.Windows.Forms.TabPage tabDatabase;
        private System.Windows.Forms.GroupBox gbDatabaseOpen;
        private System.Windows.Forms.CheckBox chkDbOpenWarnRunning;
        /// <summary>
        /// Editable combo, since the designer leaves its DropDownStyle at the default. The user may
        /// type any text, which SaveSettings reads with Int32.Parse after VerifyDialog has checked
        /// it through SettingRunningTask.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbDbOpenWarnMinutes;
        private System.Windows.Forms.Label lblDbOpenWarnMinutes;
        private System.Windows.Forms.GroupBox gbDatabaseClose;
        private System.Windows.Forms.Label lblDbCloseTaskRunning;
        private System.Windows.Forms.ComboBox cmdActionDbCloseRunTask;
        private System.Windows.Forms.TabPage tabQuantum;
        private System.Windows.Forms.GroupBox gbQuantum;
        private System.Windows.Forms.GroupBox gbShortestActivity;
        private System.Windows.Forms.Label lblQuantum;
        /// <summary>
        /// Read-only list of fifteen items whose position is the PolicyTimeQuantum value.
        /// Reordering or inserting items changes which quantum each index saves.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbTimeQuantum;
        private System.Windows.Forms.Label lblQuantumFormula;
        private System.Windows.Forms.RadioButton radioCalcRound;
        private System.Windows.Forms.CheckBox chkShortestTask;
        private System.Windows.Forms.TextBox tbShortest;
        private System.Windows.Forms.Label lblShortestSec;
        /// <summary>
        /// Error provider passed to every UiValidator call in VerifyDialog. It holds the marks
        /// shown beside invalid inputs, and it is created with the components container, so Dispose
        /// releases it.
        /// </summary>
        private System.Windows.Forms.ErrorProvider settingsError;
        private System.Windows.Forms.RadioButton radioCalcWhole;
        private System.Windows.Forms.RadioButton radioCalcStarted;
        private System.Windows.Forms.CheckBox chkDbShortestAskBeforeDelete;
        private System.Windows.Forms.TabPage tabFormats;
        private System.Windows.Forms.GroupBox gbFormatActivities;
        private System.Windows.Forms.GroupBox gbFormatStatistics;
        private System.Windows.Forms.RadioButton radioFmtActHHMM;
        private System.Windows.Forms.RadioButton radioFmtActHHMMSS;
        private System.Windows.Forms.RadioButton radioFmtStatHHMMSS;
        private System.Windows.Forms.RadioButton radioFmtStatHHMM;
        private System.Windows.Forms.CheckBox chkUseDaysForHours;
        /// <summary>
        /// Editable combo like cmbDbOpenWarnMinutes. Its text is the day length in hours, parsed as
        /// UInt16, so only whole numbers from 0 to 65535 save.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbHoursForDay;
        private System.Windows.Forms.GroupBox gbReviewActivity;
        private System.Windows.Forms.Label lblReviewActDesc;
        private System.Windows.Forms.CheckBox chkReviewAfterJobPad;
        private System.Windows.Forms.CheckBox chkReviewAfterSysTray;
        private System.Windows.Forms.CheckBox chkReviewAfterTaskTree;
        private System.Windows.Forms.TabPage tabWindows;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.CheckBox chkJobPadRegular;
        private System.Windows.Forms.GroupBox gbActivitiesRec;
        private System.Windows.Forms.CheckBox chkActivityRecSingleDay;
        private System.Windows.Forms.CheckBox chkDropDownCal;
        private System.Windows.Forms.CheckBox chkOnlyRestoreDb;
        private System.Windows.Forms.GroupBox gbStatistics;
        private System.Windows.Forms.CheckBox chkDropDownCalStats;
        /// <summary>
        /// Red notice that starts hidden in OnLoad and becomes visible from
        /// cmbUiLanguage_SelectedIndexChanged.
        /// </summary>
        private System.Windows.Forms.Label lblLangChangeAtStartUp;
        private System.Windows.Forms.GroupBox gbBalloonReminders;
        private System.Windows.Forms.CheckBox chkRemindEveryMins;
        private System.Windows.Forms.TextBox txtRemindEveryMins;
        private System.Windows.Forms.Label lblRemindEveryMins;
        private System.Windows.Forms.CheckBox chkRemindTaskTooLong;
        private System.Windows.Forms.TextBox txtRemindWorkingLong;
        private System.Windows.Forms.Label lblRemindWorkingLong;
        private System.Windows.Forms.CheckBox chkRemindLate;
        private System.Windows.Forms.DateTimePicker pckRemindLate;
        private System.Windows.Forms.Label lblAppLanguage;
        private System.Windows.Forms.ComboBox cmbHelpLanguage;
        private System.Windows.Forms.Label lblHelpLanguage;
        private System.Windows.Forms.Label lblDateTimeFormatter;
        private System.Windows.Forms.ComboBox comboDateTimeFormatter;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.TextBox tbMaxRecentDatabases;
        private System.Windows.Forms.Label lblMaxRecentDatabases;
        private System.Windows.Forms.CheckBox chkMaxRecentlyUsedDatabases;
        /// <summary>
        /// Read-only list disabled by the constructor. Its SelectedIndexChanged handler only
        /// reveals lblLangChangeAtStartUp.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbUiLanguage;
        private System.Windows.Forms.RadioButton radioFmtActStatusHHMMSS;
        private System.Windows.Forms.RadioButton radioFmtActStatusHHMM;
        private Label lblFormatForStatusBar;
        private Label lblFormatForItems;
        private Panel pnlWorkItems1;
        private Panel pnlWorkItems2;
        private GroupBox gbMainWindow;
        private CheckBox chkMinimizeOnClose;
        private CheckBox checkReviewAfterWortkItems;
        private CheckBox chkCreationTimeSummary;
        /// <summary>
        /// The three running-task combos share the PolicyRunningTask enum, but this one holds three
        /// items while cmdActionDbCloseRunTask and cmdActionAppExitRunTask hold four.
        /// </summary>
        private ComboBox cmdActionSysDownRunTask;
        private ComboBox cmdActionAppExitRunTask;
        private Label lblSysDownTaskRunning;
        private Label lblAppExitTaskRunning;
        /// <summary>
        /// Container created in InitializeComponent that owns settingsError. Dispose releases it
        /// when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components;




        /// <summary>
        /// Inicjalizacja formularza
        /// </summary>
        public SettingsForm()
        {
            // Must run first, because it creates the combos that the adapter calls below fill.
            InitializeComponent();

            // Fills the lists that LoadSettings later selects from, so the constructor has to
            // complete before LoadSettings runs.
            CyroRo.App.InstallerCenter.Adapter.InitializeGuiLanguageCombo(cmbUiLanguage);
            CyroRo.App.InstallerCenter.Adapter.InitializeHelpLanguageCombo(cmbHelpLanguage);
            CyroRo.App.InstallerCenter.Adapter.InitializeCultureCombo(comboDateTimeFormatter);

            // Both language lists are filled but locked, so the user cannot change them here.
            // SaveSettings still reads back whatever they show.
            cmbUiLanguage.Enabled = false;
            cmbHelpLanguage.Enabled = false;
        }

        


        /// <summary>
        /// Zdarzenie uruchamiane przy załadowaniu formularza
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            // Selecting a language in code can raise cmbUiLanguage_SelectedIndexChanged and show
            // the notice. It starts hidden here so that only a later change shows it.
            lblLangChangeAtStartUp.Visible = false;

            // Raises the Load event after the notice is hidden, so any Load handler sees it
            // hidden.
            base.OnLoad(e);
        }





        /// <summary>
        /// Copies the current settings into the controls. It also writes corrections back: an
        /// out-of-range time quantum and an unknown quantum formula are replaced in
        /// CoreCtx.Settings itself.
        /// </summary>
        internal void LoadSettings()
        {
            chkRestoreEnv.Checked = CoreCtx.Settings.RestoreEnvironment;
            chkOnlyRestoreDb.Checked = CoreCtx.Settings.StartOnlyRestoreLastDb;

            chkJobPadRegular.Checked = CoreCtx.Settings.WindowJobPadRegular;
            
            // Each adapter Set call picks the list entry matching the stored code. Selecting a GUI
            // language can raise cmbUiLanguage_SelectedIndexChanged even though the combo is
            // disabled.
            CyroRo.App.InstallerCenter.Adapter.SetSelectedHelpLanguage(cmbHelpLanguage, CoreCtx.Settings.HelpLanguageCode);
            CyroRo.App.InstallerCenter.Adapter.SetSelectedGuiLanguage(cmbUiLanguage, CoreCtx.Settings.AppLanguageCode);
            CyroRo.App.InstallerCenter.Adapter.SetSelectedCulture(comboDateTimeFormatter, CoreCtx.Settings.DateTimeFormatter);

            // MaxRecentDatabases keeps the on/off state in its sign. A positive value is an active
            // limit. Zero or a negative value means the limit is off, and its magnitude is what
            // the box shows. For example, -10 loads as unchecked with "10", and 0 loads as
            // unchecked with "0".
            if (CoreCtx.Settings.MaxRecentDatabases > 0)
            {
                chkMaxRecentlyUsedDatabases.Checked = true;
                tbMaxRecentDatabases.Text = CoreCtx.Settings.MaxRecentDatabases.ToString();
            }
            else
            {
                chkMaxRecentlyUsedDatabases.Checked = false;
                // Only this branch touches Enabled, because the designer leaves the box enabled. A
                // checkbox that was already unchecked raises no CheckedChanged here, and
                // AdjustMaxRecentlyUsedDatabases is not among the direct calls at the end.
                tbMaxRecentDatabases.Enabled = false;
                tbMaxRecentDatabases.Text = (-CoreCtx.Settings.MaxRecentDatabases).ToString();
            }

            chkDbOpenWarnRunning.Checked = CoreCtx.Settings.DbOpenWarnIfRunning;
            
            // The threshold is shown whatever the policy. SaveSettings parses it back even when
            // the cleanup is off and the box is disabled.
            tbShortest.Text = CoreCtx.Settings.ShortJobThreshold.ToString();
            
            // Reverse of the save: any policy other than RegisterAll turns the cleanup on, and only
            // AskBeforeAbandon ticks the ask box.
            chkShortestTask.Checked = (CoreCtx.Settings.PolicyShortJob != CyroRo.Server.PolicyShortJob.RegisterAll);
            chkDbShortestAskBeforeDelete.Checked = (CoreCtx.Settings.PolicyShortJob == CyroRo.Server.PolicyShortJob.AskBeforeAbandon);
            
            // Each review flag maps straight onto one checkbox, and SaveSettings writes the same
            // four back.
            chkReviewAfterJobPad.Checked = CoreCtx.Settings.ReviewActivityWhenFromJobPad;
            chkReviewAfterSysTray.Checked = CoreCtx.Settings.ReviewActivityWhenFromSysTray;
            chkReviewAfterTaskTree.Checked = CoreCtx.Settings.ReviewActivityWhenFromTaskTree;

            checkReviewAfterWortkItems.Checked = CoreCtx.Settings.ReviewActivityWhenFromWorkItems;

            chkActivityRecSingleDay.Checked = CoreCtx.Settings.ActivitySingleDayMode;
            chkDropDownCal.Checked = CoreCtx.Settings.ActivityDropDownCalendar;
            chkDropDownCalStats.Checked = CoreCtx.Settings.StatisticsDropDownCalendar;

            chkMinimizeOnClose.Checked = CoreCtx.Settings.MinimizeOnClose;
            chkCreationTimeSummary.Checked = CoreCtx.Settings.CreateTimeOnStatusStatistics;

            // Checking one radio of a pair unchecks its partner, because they share a container.
            // Each pair therefore has exactly one radio checked after load.
            if (CoreCtx.Settings.FmtActivitySeconds)
            {
                radioFmtActHHMMSS.Checked = true;
            }
            else
            {
                radioFmtActHHMM.Checked = true;
            }

            // The status-bar pair lives in pnlWorkItems2 and the item pair in pnlWorkItems1.
            // Separate containers keep the two pairs from unchecking each other.
            if (CoreCtx.Settings.FmtActivityStatusSeconds)
            {
                radioFmtActStatusHHMMSS.Checked = true;
            }
            else
            {
                radioFmtActStatusHHMM.Checked = true;
            }

            // The statistics pair sits in gbFormatStatistics, apart from both activity panels.
            if (CoreCtx.Settings.FmtStatisticsSeconds)
            {
                radioFmtStatHHMMSS.Checked = true;
            }
            else
            {
                radioFmtStatHHMM.Checked = true;
            }



            chkUseDaysForHours.Checked = CoreCtx.Settings.FmtStatisticsDays;

            // For example, a stored length of 8 becomes "8". The branch below then depends on
            // whether "8" is one of the three list strings.
            string val = CoreCtx.Settings.FmtStatisticsDayLength.ToString();

            // The combo is editable, so a stored length that is not one of the items is still
            // shown as typed text. The selection is cleared first so the text set below is not
            // tied to a list item.
            if (!cmbHoursForDay.Items.Contains(val))
            {
                cmbHoursForDay.SelectedIndex = -1;
            }

            cmbHoursForDay.Text = val;

            // Called directly for the same reason as the Adjust calls further down. It enables the
            // day-length box only while chkUseDaysForHours is ticked.
            AdjustReplaceHoursWithDays();






            // The warning minutes are shown even when the warning is off, and the box is then
            // disabled by AdjustDbOpen below.
            string intsVal = CoreCtx.Settings.DbOpenWarnMinutes.ToString();

            // Same pattern as the day length: a stored minute count missing from the list is shown
            // as free text.
            if (!cmbDbOpenWarnMinutes.Items.Contains(intsVal))
            {
                cmbDbOpenWarnMinutes.SelectedIndex = -1;
            }

            cmbDbOpenWarnMinutes.Text = intsVal;
            
            // Each combo index is the enum value cast to int, and SaveSettings casts it back, so
            // the items must stay in enum order. These values are not range-checked here. One
            // outside the item count makes the SelectedIndex setter throw
            // ArgumentOutOfRangeException.
            cmbAskDelTask.SelectedIndex = (int) CoreCtx.Settings.PolicyDeleteTask;
            cmbAskDelActivity.SelectedIndex = (int) CoreCtx.Settings.PolicyDeleteWorkItem;
            cmbAskJobCancel.SelectedIndex = (int) CoreCtx.Settings.PolicyCancelJob;

            // With three items in the shutdown combo, valid indexes are 0 to 2, while the other
            // two combos accept 0 to 3.
            cmdActionDbCloseRunTask.SelectedIndex = (int)CoreCtx.Settings.PolicyRunningTaskCloseDb;
            cmdActionAppExitRunTask.SelectedIndex = (int)CoreCtx.Settings.PolicyRunningTaskExitApp;
            cmdActionSysDownRunTask.SelectedIndex = (int)CoreCtx.Settings.PolicyRunningTaskShutDown;

            // The quantum is shown by using its enum value as the list index. A stored value
            // outside Q1s..Q1h is therefore reset to Q1s, in the settings too, before it is
            // used. The items of cmbTimeQuantum must stay in the enum's order, since SaveSettings
            // casts the index straight back.
            if (CoreCtx.Settings.PolicyTimeQuantum < CyroRo.App.Settings.PolicyTimeQuantum.Q1s 
                || CoreCtx.Settings.PolicyTimeQuantum > CyroRo.App.Settings.PolicyTimeQuantum.Q1h)
            {
                CoreCtx.Settings.PolicyTimeQuantum = CyroRo.App.Settings.PolicyTimeQuantum.Q1s;
            }

            // After the clamp above, the index always lies in Q1s..Q1h.
            cmbTimeQuantum.SelectedIndex = (int)CoreCtx.Settings.PolicyTimeQuantum;

            // An unknown formula falls back to Round, and the fallback is written back into the
            // settings, not only shown.
            switch (CoreCtx.Settings.PolicyQuantumFormula)
            {
                case CyroRo.App.Settings.PolicyQuantumFormula.Ceil:
                    // The pairing is Ceil with radioCalcStarted, Round with radioCalcRound and
                    // Floor with radioCalcWhole. SaveSettings uses the same pairs in reverse.
                    radioCalcStarted.Checked = true;
                    break;

                case CyroRo.App.Settings.PolicyQuantumFormula.Round:
                    radioCalcRound.Checked = true;
                    break;

                case CyroRo.App.Settings.PolicyQuantumFormula.Floor:
                    radioCalcWhole.Checked = true;
                    break;

                default:
                    radioCalcRound.Checked = true;
                    CoreCtx.Settings.PolicyQuantumFormula = CyroRo.App.Settings.PolicyQuantumFormula.Round;
                    break;
            }

            // Reverse of the mapping in SaveSettings. A value not listed here leaves every radio
            // unchecked, and AdjustTaskBarButtons then disables the whole taskbar group.
            switch (CoreCtx.Settings.SysTraySupport)
            {
                case CyroRo.App.Settings.PolicySysTray.NoSysTraySupport:
                    // NoSysTraySupport also checks tbSupportAlways, which matches what
                    // AdjustTaskBarButtons forces and locks when stSupportReg is checked.
                    stSupportReg.Checked = true;
                    tbSupportAlways.Checked = true;
                    break;

                case CyroRo.App.Settings.PolicySysTray.SysTrayOrTaskBar:
                    // SysTrayOrTaskBar pairs with tbSupportMinimized, the only taskbar choice
                    // AdjustTaskBarButtons leaves enabled for stSupportSt.
                    stSupportSt.Checked = true;
                    tbSupportMinimized.Checked = true;
                    break;

                case CyroRo.App.Settings.PolicySysTray.TrayAlwaysTaskBarAlways:
                    // The last three cases share stSupportAlways and differ only in the taskbar
                    // radio. This lets SaveSettings rebuild the value from the taskbar group
                    // alone.
                    stSupportAlways.Checked = true;
                    tbSupportAlways.Checked = true;
                    break;

                case CyroRo.App.Settings.PolicySysTray.TrayAlwaysTaskBarMin:
                    stSupportAlways.Checked = true;
                    tbSupportMinimized.Checked = true;
                    break;

                case CyroRo.App.Settings.PolicySysTray.TrayAlwaysNoTaskBar:
                    stSupportAlways.Checked = true;
                    tbSupportNever.Checked = true;
                    break;
            }


            // These are called directly because CheckedChanged fires only when the value actually
            // changes. A checkbox loaded with the value it already had would otherwise leave its
            // dependent controls in their designer state.
            AdjustTaskBarButtons();
            AdjustShortestActivity();
            AdjustDbOpen();
            // Runs after both restore boxes are set. A stored StartOnlyRestoreLastDb without
            // RestoreEnvironment is cleared here, and is then saved as false.
            AdjustRestoration();

            // The checkbox states are set before the values. Each Adjust call below then reads the
            // final checked state.
            chkRemindEveryMins.Checked = CoreCtx.Settings.RemindEveryMinCheck;
            chkRemindTaskTooLong.Checked = CoreCtx.Settings.RemindTooLongCheck;
            chkRemindLate.Checked = CoreCtx.Settings.RemindTooLateCheck;

            // Both minute counts are shown as plain integers and read back with Int32.Parse.
            txtRemindEveryMins.Text = CoreCtx.Settings.RemindEveryMinMins.ToString();
            txtRemindWorkingLong.Text = CoreCtx.Settings.RemindTooLongMins.ToString();

            // The picker needs a full DateTime, so the stored time of day is placed on today's
            // date, and SaveSettings reads back only TimeOfDay. A stored span of a day or more
            // rolls into the next date and comes back reduced, for example 25:00 as 01:00.
            pckRemindLate.Value = DateTime.Now.Date + CoreCtx.Settings.RemindTooLateTime;

            // The reminder inputs follow their checkboxes. A disabled input keeps its value and is
            // still parsed and saved.
            AdjustReminderEveryMins();
            AdjustReminderTooLong();
            AdjustReminderTooLate();
        }


        /// <summary>
        /// Called from LoadSettings and from chkRemindEveryMins_CheckedChanged.
        /// </summary>
        private void AdjustReminderEveryMins()
        {
            txtRemindEveryMins.Enabled = chkRemindEveryMins.Checked;
        }

        /// <summary>
        /// Same pattern for the too-long reminder. Only the text box is toggled, not its label.
        /// </summary>
        private void AdjustReminderTooLong()
        {
            txtRemindWorkingLong.Enabled = chkRemindTaskTooLong.Checked;
        }

        /// <summary>
        /// Same pattern for the late reminder and its time picker.
        /// </summary>
        private void AdjustReminderTooLate()
        {
            pckRemindLate.Enabled = chkRemindLate.Checked;
        }


        /// <summary>
        /// "Only restore the last database" is allowed only together with environment restoration.
        /// Turning the latter off also unchecks the former.
        /// </summary>
        private void AdjustRestoration()
        {
            // Checked before the else branch can clear it. LoadSettings calls this method after
            // both boxes are loaded, so the check sees the stored RestoreEnvironment.
            if (chkRestoreEnv.Checked)
            {
                chkOnlyRestoreDb.Enabled = true;
            }
            else
            {
                chkOnlyRestoreDb.Checked = false;
                chkOnlyRestoreDb.Enabled = false;
            }
        }


        /// <summary>
        /// Both the combo and its label follow the checkbox. A disabled combo's text is still
        /// validated and saved.
        /// </summary>
        private void AdjustDbOpen()
        {
            cmbDbOpenWarnMinutes.Enabled = chkDbOpenWarnRunning.Checked;
            lblDbOpenWarnMinutes.Enabled = chkDbOpenWarnRunning.Checked;
        }


        /// <summary>
        /// Keeps the taskbar choice consistent with the tray choice. stSupportReg forces and locks
        /// "always", stSupportSt forces and locks "minimized", and stSupportAlways frees all three.
        /// It runs from each tray radio's CheckedChanged, so one switch calls it twice: once for
        /// the radio losing its check and once for the one gaining it.
        /// </summary>
        private void AdjustTaskBarButtons()
        {
            if (stSupportReg.Checked)
            {
                tbSupportAlways.Enabled = true;
                // Checking tbSupportAlways unchecks the other taskbar radios, because all three
                // share gbTaskBar. The two disabled radios therefore cannot stay selected.
                tbSupportAlways.Checked = true;

                tbSupportMinimized.Enabled = false;
                tbSupportNever.Enabled = false;
                return;
            }

            if (stSupportSt.Checked)
            {
                tbSupportAlways.Enabled = false;

                tbSupportMinimized.Enabled = true;
                // The same switch for stSupportSt. Here tbSupportMinimized is checked, so the
                // now-disabled "always" and "never" radios lose their check.
                tbSupportMinimized.Checked = true;

                tbSupportNever.Enabled = false;
            }
            else
            {
                if (stSupportAlways.Checked)
                {
                    // The current taskbar choice is kept and all three radios are freed. Switching
                    // from stSupportReg to stSupportAlways therefore starts from "always".
                    tbSupportAlways.Enabled = true;
                    tbSupportMinimized.Enabled = true;
                    tbSupportNever.Enabled = true;
                }
                else
                {
                    // Reached when no tray radio is checked, as after LoadSettings meets a
                    // SysTraySupport value its switch does not list.
                    tbSupportAlways.Enabled = false;
                    tbSupportMinimized.Enabled = false;
                    tbSupportNever.Enabled = false;
                }
            }
        }



        /// <summary>
        /// Writes every control back while the settings are locked, and the finally releases the
        /// lock even when a parse throws. The parsed texts are the ones VerifyDialog checks, and
        /// they are parsed even when their controls are disabled. A parse failure leaves the fields
        /// assigned before it already changed.
        /// </summary>
        internal void SaveSettings()
        {
            try
            {
                CoreCtx.Settings.SettingsLock();

                CoreCtx.Settings.RestoreEnvironment = chkRestoreEnv.Checked;
                CoreCtx.Settings.StartOnlyRestoreLastDb = chkOnlyRestoreDb.Checked;
                CoreCtx.Settings.WindowJobPadRegular = chkJobPadRegular.Checked;

                CoreCtx.Settings.AppLanguageCode = CyroRo.App.InstallerCenter.Adapter.GetSelectedGuiLanguage(cmbUiLanguage);
                CoreCtx.Settings.HelpLanguageCode = CyroRo.App.InstallerCenter.Adapter.GetSelectedHelpLanguage(cmbHelpLanguage);
                CoreCtx.Settings.DateTimeFormatter = CyroRo.App.InstallerCenter.Adapter.GetSelectedCultureCode(comboDateTimeFormatter);
                               
                CoreCtx.Settings.DbOpenWarnIfRunning = chkDbOpenWarnRunning.Checked;
                // Int32.Parse throws FormatException on empty or non-numeric text such as "5a",
                // and OverflowException beyond the Int32 range.
                CoreCtx.Settings.DbOpenWarnMinutes = Int32.Parse(cmbDbOpenWarnMinutes.Text);

                CoreCtx.Settings.ReviewActivityWhenFromJobPad = chkReviewAfterJobPad.Checked;
                CoreCtx.Settings.ReviewActivityWhenFromSysTray = chkReviewAfterSysTray.Checked;
                CoreCtx.Settings.ReviewActivityWhenFromTaskTree = chkReviewAfterTaskTree.Checked;

                CoreCtx.Settings.ReviewActivityWhenFromWorkItems = checkReviewAfterWortkItems.Checked;

                CoreCtx.Settings.ActivitySingleDayMode = chkActivityRecSingleDay.Checked;
                CoreCtx.Settings.ActivityDropDownCalendar = chkDropDownCal.Checked;
                CoreCtx.Settings.StatisticsDropDownCalendar = chkDropDownCalStats.Checked;

                CoreCtx.Settings.MinimizeOnClose = chkMinimizeOnClose.Checked;
                CoreCtx.Settings.CreateTimeOnStatusStatistics = chkCreationTimeSummary.Checked;

                // The two radio groups fold into one PolicySysTray value. The tray group decides
                // first. Only when stSupportAlways is chosen does the taskbar group pick
                // TrayAlwaysTaskBarAlways, TrayAlwaysTaskBarMin or TrayAlwaysNoTaskBar. With no radio
                // checked in either group the result is TrayAlwaysNoTaskBar.
                if (stSupportReg.Checked)
                {
                    CoreCtx.Settings.SysTraySupport = CyroRo.App.Settings.PolicySysTray.NoSysTraySupport;
                }
                else if (stSupportSt.Checked)
                {
                    CoreCtx.Settings.SysTraySupport = CyroRo.App.Settings.PolicySysTray.SysTrayOrTaskBar;
                }
                else if (tbSupportAlways.Checked)
                {
                    // Reached only when neither stSupportReg nor stSupportSt is checked. For
                    // example, stSupportAlways with tbSupportMinimized saves TrayAlwaysTaskBarMin,
                    // which LoadSettings turns back into the same two radios.
                    CoreCtx.Settings.SysTraySupport = CyroRo.App.Settings.PolicySysTray.TrayAlwaysTaskBarAlways;
                }
                else if (tbSupportMinimized.Checked)
                {
                    CoreCtx.Settings.SysTraySupport = CyroRo.App.Settings.PolicySysTray.TrayAlwaysTaskBarMin;
                }
                else
                {
                    CoreCtx.Settings.SysTraySupport = CyroRo.App.Settings.PolicySysTray.TrayAlwaysNoTaskBar;
                }

                if (chkMaxRecentlyUsedDatabases.Checked)
                {
                    // The text is stored as typed, so the sign rule relies on a positive number. A
                    // checked "0" is stored as 0 and loads back as unchecked.
                    CoreCtx.Settings.MaxRecentDatabases = Int32.Parse(tbMaxRecentDatabases.Text);
                }
                else
                {
                    // Turning the limit off stores the typed number negated, so it comes back when
                    // the box is checked again. For example, "10" left unchecked is saved as -10.
                    // An unchecked "0" stays 0, which also loads as off.
                    CoreCtx.Settings.MaxRecentDatabases = -Int32.Parse(tbMaxRecentDatabases.Text);
                }


                // Each flag is true only when its seconds radio is checked. A pair with neither
                // radio checked saves false.
                CoreCtx.Settings.FmtActivitySeconds = radioFmtActHHMMSS.Checked;
                CoreCtx.Settings.FmtActivityStatusSeconds = radioFmtActStatusHHMMSS.Checked;
                CoreCtx.Settings.FmtStatisticsSeconds = radioFmtStatHHMMSS.Checked;

                CoreCtx.Settings.FmtStatisticsDays = chkUseDaysForHours.Checked;
                // UInt16.Parse accepts 0 to 65535. A negative or larger number throws
                // OverflowException, and so does the threshold parse below.
                CoreCtx.Settings.FmtStatisticsDayLength = UInt16.Parse(cmbHoursForDay.Text);

                CoreCtx.Settings.RemindEveryMinCheck = chkRemindEveryMins.Checked;
                CoreCtx.Settings.RemindTooLateCheck = chkRemindLate.Checked;
                CoreCtx.Settings.RemindTooLongCheck = chkRemindTaskTooLong.Checked;

                // Both minute counts are parsed even when their reminder is off, since a disabled
                // box keeps its text.
                CoreCtx.Settings.RemindEveryMinMins = Int32.Parse(txtRemindEveryMins.Text);
                CoreCtx.Settings.RemindTooLongMins = Int32.Parse(txtRemindWorkingLong.Text);
                CoreCtx.Settings.RemindTooLateTime = pckRemindLate.Value.TimeOfDay;

                // The index is cast straight to the enum. With no item selected, SelectedIndex is
                // -1 and that is the value cast.
                CoreCtx.Settings.PolicyTimeQuantum = (CyroRo.App.Settings.PolicyTimeQuantum)cmbTimeQuantum.SelectedIndex;
                CoreCtx.Settings.ShortJobThreshold = UInt16.Parse(tbShortest.Text);

                
                // Two checkboxes fold into three policies. Off means RegisterAll whatever the ask box
                // says. On means AskBeforeAbandon or SilentAbandon.
                if (chkShortestTask.Checked)
                {
                    // For example, cleanup on with the ask box ticked saves AskBeforeAbandon, and
                    // LoadSettings then ticks both boxes again.
                    CoreCtx.Settings.PolicyShortJob = (chkDbShortestAskBeforeDelete.Checked
                        ? CyroRo.Server.PolicyShortJob.AskBeforeAbandon
                        : CyroRo.Server.PolicyShortJob.SilentAbandon);
                }
                else
                {
                    CoreCtx.Settings.PolicyShortJob = CyroRo.Server.PolicyShortJob.RegisterAll;
                }

                // Checked in the order Ceil, then Floor, with Round as the remaining case.
                if (radioCalcStarted.Checked)
                {
                    CoreCtx.Settings.PolicyQuantumFormula = CyroRo.App.Settings.PolicyQuantumFormula.Ceil;
                }
                else
                {
                    if (radioCalcWhole.Checked)
                    {
                        CoreCtx.Settings.PolicyQuantumFormula = CyroRo.App.Settings.PolicyQuantumFormula.Floor;
                    }
                    else
                    {
                        // Round also covers the case where no formula radio is checked.
                        CoreCtx.Settings.PolicyQuantumFormula = CyroRo.App.Settings.PolicyQuantumFormula.Round;
                    }
                }
                
                // These combos are drop-down lists, so SelectedIndex always reflects a list item
                // or -1, never typed text.
                CoreCtx.Settings.PolicyDeleteTask = (CyroRo.App.Settings.PolicyDeleteTask)cmbAskDelTask.SelectedIndex;
                CoreCtx.Settings.PolicyDeleteWorkItem = (CyroRo.App.Settings.PolicyDeleteWorkItem)cmbAskDelActivity.SelectedIndex;
                CoreCtx.Settings.PolicyCancelJob = (CyroRo.App.Settings.PolicyCancelJob)cmbAskJobCancel.SelectedIndex;

                CoreCtx.Settings.PolicyRunningTaskCloseDb = (CyroRo.App.Settings.PolicyRunningTask)cmdActionDbCloseRunTask.SelectedIndex;
                CoreCtx.Settings.PolicyRunningTaskExitApp = (CyroRo.App.Settings.PolicyRunningTask)cmdActionAppExitRunTask.SelectedIndex;
                CoreCtx.Settings.PolicyRunningTaskShutDown = (CyroRo.App.Settings.PolicyRunningTask)cmdActionSysDownRunTask.SelectedIndex;
                
            }
            finally
            {
                // Runs whether the block completed or a parse threw partway. Settings already
                // assigned before the throw keep their new values.
                CoreCtx.Settings.SettingsUnlock();
            }
            
        }
        

        /// <summary>
        /// Zwolnij wszelkie używane zasoby.
        /// </summary>
        /// <param name="disposing">true, jeżeli zarządzane zasoby powinny być zwolnione, w przeciwnym razie false.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose. The base call always
            // runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Kod generowany przez Projektanta formularzy systemu Windows

        /// <summary>
        /// Metoda wymagana do obsługi projektanta — nie należy modyfikować
        /// jej zawartości w edytorze kodu.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkRestoreEnv = new System.Windows.Forms.CheckBox();
            this.chkOnlyRestoreDb = new System.Windows.Forms.CheckBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.cmbUiLanguage = new System.Windows.Forms.ComboBox();
            this.comboDateTimeFormatter = new System.Windows.Forms.ComboBox();
            this.lblDateTimeFormatter = new System.Windows.Forms.Label();
            this.lblHelpLanguage = new System.Windows.Forms.Label();
            this.cmbHelpLanguage = new System.Windows.Forms.ComboBox();
            this.lblLangChangeAtStartUp = new System.Windows.Forms.Label();
            this.lblAppLanguage = new System.Windows.Forms.Label();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabGeneral = new System.Windows.Forms.TabPage();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.lblMaxRecentDatabases = new System.Windows.Forms.Label();
            this.tbMaxRecentDatabases = new System.Windows.Forms.TextBox();
            this.chkMaxRecentlyUsedDatabases = new System.Windows.Forms.CheckBox();
            this.tabWindows = new System.Windows.Forms.TabPage();
            this.gbMainWindow = new System.Windows.Forms.GroupBox();
            this.chkMinimizeOnClose = new System.Windows.Forms.CheckBox();
            this.gbStatistics = new System.Windows.Forms.GroupBox();
            this.chkCreationTimeSummary = new System.Windows.Forms.CheckBox();
            this.chkDropDownCalStats = new System.Windows.Forms.CheckBox();
            this.gbActivitiesRec = new System.Windows.Forms.GroupBox();
            this.chkDropDownCal = new System.Windows.Forms.CheckBox();
            this.chkActivityRecSingleDay = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.chkJobPadRegular = new System.Windows.Forms.CheckBox();
            this.tabDatabase = new System.Windows.Forms.TabPage();
            this.gbReviewActivity = new System.Windows.Forms.GroupBox();
            this.checkReviewAfterWortkItems = new System.Windows.Forms.CheckBox();
            this.chkReviewAfterTaskTree = new System.Windows.Forms.CheckBox();
            this.chkReviewAfterSysTray = new System.Windows.Forms.CheckBox();
            this.chkReviewAfterJobPad = new System.Windows.Forms.CheckBox();
            this.lblReviewActDesc = new System.Windows.Forms.Label();
            this.gbDatabaseClose = new System.Windows.Forms.GroupBox();
            this.lblSysDownTaskRunning = new System.Windows.Forms.Label();
            this.lblAppExitTaskRunning = new System.Windows.Forms.Label();
            this.cmdActionSysDownRunTask = new System.Windows.Forms.ComboBox();
            this.cmdActionAppExitRunTask = new System.Windows.Forms.ComboBox();
            this.cmdActionDbCloseRunTask = new System.Windows.Forms.ComboBox();
            this.lblDbCloseTaskRunning = new System.Windows.Forms.Label();
            this.gbDatabaseOpen = new System.Windows.Forms.GroupBox();
            this.lblDbOpenWarnMinutes = new System.Windows.Forms.Label();
            this.cmbDbOpenWarnMinutes = new System.Windows.Forms.ComboBox();
            this.chkDbOpenWarnRunning = new System.Windows.Forms.CheckBox();
            this.tabFormats = new System.Windows.Forms.TabPage();
            this.gbFormatStatistics = new System.Windows.Forms.GroupBox();
            this.cmbHoursForDay = new System.Windows.Forms.ComboBox();
            this.chkUseDaysForHours = new System.Windows.Forms.CheckBox();
            this.radioFmtStatHHMMSS = new System.Windows.Forms.RadioButton();
            this.radioFmtStatHHMM = new System.Windows.Forms.RadioButton();
            this.gbFormatActivities = new System.Windows.Forms.GroupBox();
            this.pnlWorkItems1 = new System.Windows.Forms.Panel();
            this.lblFormatForItems = new System.Windows.Forms.Label();
            this.radioFmtActHHMMSS = new System.Windows.Forms.RadioButton();
            this.radioFmtActHHMM = new System.Windows.Forms.RadioButton();
            this.pnlWorkItems2 = new System.Windows.Forms.Panel();
            this.lblFormatForStatusBar = new System.Windows.Forms.Label();
            this.radioFmtActStatusHHMMSS = new System.Windows.Forms.RadioButton();
            this.radioFmtActStatusHHMM = new System.Windows.Forms.RadioButton();
            this.tabConfirm = new System.Windows.Forms.TabPage();
            this.gbConfirmations = new System.Windows.Forms.GroupBox();
            this.cmbAskJobCancel = new System.Windows.Forms.ComboBox();
            this.cmbAskDelActivity = new System.Windows.Forms.ComboBox();
            this.cmbAskDelTask = new System.Windows.Forms.ComboBox();
            this.lblAskJobCancel = new System.Windows.Forms.Label();
            this.lblAskDelActivity = new System.Windows.Forms.Label();
            this.lblAskDelTask = new System.Windows.Forms.Label();
            this.tabQuantum = new System.Windows.Forms.TabPage();
            this.gbShortestActivity = new System.Windows.Forms.GroupBox();
            this.chkDbShortestAskBeforeDelete = new System.Windows.Forms.CheckBox();
            this.lblShortestSec = new System.Windows.Forms.Label();
            this.tbShortest = new System.Windows.Forms.TextBox();
            this.chkShortestTask = new System.Windows.Forms.CheckBox();
            this.gbQuantum = new System.Windows.Forms.GroupBox();
            this.radioCalcWhole = new System.Windows.Forms.RadioButton();
            this.radioCalcRound = new System.Windows.Forms.RadioButton();
            this.radioCalcStarted = new System.Windows.Forms.RadioButton();
            this.lblQuantumFormula = new System.Windows.Forms.Label();
            this.cmbTimeQuantum = new System.Windows.Forms.ComboBox();
            this.lblQuantum = new System.Windows.Forms.Label();
            this.tabSysTray = new System.Windows.Forms.TabPage();
            this.gbTaskBar = new System.Windows.Forms.GroupBox();
            this.tbSupportNever = new System.Windows.Forms.RadioButton();
            this.tbSupportMinimized = new System.Windows.Forms.RadioButton();
            this.tbSupportAlways = new System.Windows.Forms.RadioButton();
            this.gbSysTray = new System.Windows.Forms.GroupBox();
            this.stSupportAlways = new System.Windows.Forms.RadioButton();
            this.stSupportSt = new System.Windows.Forms.RadioButton();
            this.stSupportReg = new System.Windows.Forms.RadioButton();
            this.gbBalloonReminders = new System.Windows.Forms.GroupBox();
            this.pckRemindLate = new System.Windows.Forms.DateTimePicker();
            this.lblRemindWorkingLong = new System.Windows.Forms.Label();
            this.txtRemindWorkingLong = new System.Windows.Forms.TextBox();
            this.lblRemindEveryMins = new System.Windows.Forms.Label();
            this.txtRemindEveryMins = new System.Windows.Forms.TextBox();
            this.chkRemindLate = new System.Windows.Forms.CheckBox();
            this.chkRemindTaskTooLong = new System.Windows.Forms.CheckBox();
            this.chkRemindEveryMins = new System.Windows.Forms.CheckBox();
            this.settingsError = new System.Windows.Forms.ErrorProvider(this.components);
            this.groupBox1.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabGeneral.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.tabWindows.SuspendLayout();
            this.gbMainWindow.SuspendLayout();
            this.gbStatistics.SuspendLayout();
            this.gbActivitiesRec.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.tabDatabase.SuspendLayout();
            this.gbReviewActivity.SuspendLayout();
            this.gbDatabaseClose.SuspendLayout();
            this.gbDatabaseOpen.SuspendLayout();
            this.tabFormats.SuspendLayout();
            this.gbFormatStatistics.SuspendLayout();
            this.gbFormatActivities.SuspendLayout();
            this.pnlWorkItems1.SuspendLayout();
            this.pnlWorkItems2.SuspendLayout();
            this.tabConfirm.SuspendLayout();
            this.gbConfirmations.SuspendLayout();
            this.tabQuantum.SuspendLayout();
            this.gbShortestActivity.SuspendLayout();
            this.gbQuantum.SuspendLayout();
            this.tabSysTray.SuspendLayout();
            this.gbTaskBar.SuspendLayout();
            this.gbSysTray.SuspendLayout();
            this.gbBalloonReminders.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.settingsError)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.chkRestoreEnv);
            this.groupBox1.Controls.Add(this.chkOnlyRestoreDb);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // chkRestoreEnv
            // 
            resources.ApplyResources(this.chkRestoreEnv, "chkRestoreEnv");
            this.chkRestoreEnv.Name = "chkRestoreEnv";
            this.chkRestoreEnv.CheckedChanged += new System.EventHandler(this.chkRestoreEnv_CheckedChanged);
            // 
            // chkOnlyRestoreDb
            // 
            resources.ApplyResources(this.chkOnlyRestoreDb, "chkOnlyRestoreDb");
            this.chkOnlyRestoreDb.Name = "chkOnlyRestoreDb";
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // groupBox4
            // 
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Controls.Add(this.cmbUiLanguage);
            this.groupBox4.Controls.Add(this.comboDateTimeFormatter);
            this.groupBox4.Controls.Add(this.lblDateTimeFormatter);
            this.groupBox4.Controls.Add(this.lblHelpLanguage);
            this.groupBox4.Controls.Add(this.cmbHelpLanguage);
            this.groupBox4.Controls.Add(this.lblLangChangeAtStartUp);
            this.groupBox4.Controls.Add(this.lblAppLanguage);
            this.groupBox4.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // cmbUiLanguage
            // 
            this.cmbUiLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbUiLanguage.FormattingEnabled = true;
            resources.ApplyResources(this.cmbUiLanguage, "cmbUiLanguage");
            this.cmbUiLanguage.Name = "cmbUiLanguage";
            this.cmbUiLanguage.SelectedIndexChanged += new System.EventHandler(this.cmbUiLanguage_SelectedIndexChanged);
            // 
            // comboDateTimeFormatter
            // 
            this.comboDateTimeFormatter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboDateTimeFormatter, "comboDateTimeFormatter");
            this.comboDateTimeFormatter.Name = "comboDateTimeFormatter";
            this.comboDateTimeFormatter.Sorted = true;
            // 
            // lblDateTimeFormatter
            // 
            this.lblDateTimeFormatter.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.lblDateTimeFormatter, "lblDateTimeFormatter");
            this.lblDateTimeFormatter.Name = "lblDateTimeFormatter";
            // 
            // lblHelpLanguage
            // 
            this.lblHelpLanguage.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.lblHelpLanguage, "lblHelpLanguage");
            this.lblHelpLanguage.Name = "lblHelpLanguage";
            // 
            // cmbHelpLanguage
            // 
            this.cmbHelpLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbHelpLanguage, "cmbHelpLanguage");
            this.cmbHelpLanguage.Name = "cmbHelpLanguage";
            // 
            // lblLangChangeAtStartUp
            // 
            resources.ApplyResources(this.lblLangChangeAtStartUp, "lblLangChangeAtStartUp");
            this.lblLangChangeAtStartUp.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblLangChangeAtStartUp.ForeColor = System.Drawing.Color.Red;
            this.lblLangChangeAtStartUp.Name = "lblLangChangeAtStartUp";
            // 
            // lblAppLanguage
            // 
            this.lblAppLanguage.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.lblAppLanguage, "lblAppLanguage");
            this.lblAppLanguage.Name = "lblAppLanguage";
            // 
            // tabControl
            // 
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Controls.Add(this.tabGeneral);
            this.tabControl.Controls.Add(this.tabWindows);
            this.tabControl.Controls.Add(this.tabDatabase);
            this.tabControl.Controls.Add(this.tabFormats);
            this.tabControl.Controls.Add(this.tabConfirm);
            this.tabControl.Controls.Add(this.tabQuantum);
            this.tabControl.Controls.Add(this.tabSysTray);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // tabGeneral
            // 
            this.tabGeneral.Controls.Add(this.groupBox5);
            this.tabGeneral.Controls.Add(this.groupBox1);
            this.tabGeneral.Controls.Add(this.groupBox4);
            resources.ApplyResources(this.tabGeneral, "tabGeneral");
            this.tabGeneral.Name = "tabGeneral";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.lblMaxRecentDatabases);
            this.groupBox5.Controls.Add(this.tbMaxRecentDatabases);
            this.groupBox5.Controls.Add(this.chkMaxRecentlyUsedDatabases);
            this.groupBox5.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.TabStop = false;
            // 
            // lblMaxRecentDatabases
            // 
            this.lblMaxRecentDatabases.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.lblMaxRecentDatabases, "lblMaxRecentDatabases");
            this.lblMaxRecentDatabases.Name = "lblMaxRecentDatabases";
            // 
            // tbMaxRecentDatabases
            // 
            resources.ApplyResources(this.tbMaxRecentDatabases, "tbMaxRecentDatabases");
            this.tbMaxRecentDatabases.Name = "tbMaxRecentDatabases";
            // 
            // chkMaxRecentlyUsedDatabases
            // 
            resources.ApplyResources(this.chkMaxRecentlyUsedDatabases, "chkMaxRecentlyUsedDatabases");
            this.chkMaxRecentlyUsedDatabases.Name = "chkMaxRecentlyUsedDatabases";
            this.chkMaxRecentlyUsedDatabases.CheckedChanged += new System.EventHandler(this.chkMaxRecentlyUsedDatabases_CheckedChanged);
            // 
            // tabWindows
            // 
            this.tabWindows.Controls.Add(this.gbMainWindow);
            this.tabWindows.Controls.Add(this.gbStatistics);
            this.tabWindows.Controls.Add(this.gbActivitiesRec);
            this.tabWindows.Controls.Add(this.groupBox3);
            resources.ApplyResources(this.tabWindows, "tabWindows");
            this.tabWindows.Name = "tabWindows";
            // 
            // gbMainWindow
            // 
            this.gbMainWindow.Controls.Add(this.chkMinimizeOnClose);
            this.gbMainWindow.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.gbMainWindow, "gbMainWindow");
            this.gbMainWindow.Name = "gbMainWindow";
            this.gbMainWindow.TabStop = false;
            // 
            // chkMinimizeOnClose
            // 
            resources.ApplyResources(this.chkMinimizeOnClose, "chkMinimizeOnClose");
            this.chkMinimizeOnClose.Name = "chkMinimizeOnClose";
            // 
            // gbStatistics
            // 
            this.gbStatistics.Controls.Add(this.chkCreationTimeSummary);
            this.gbStatistics.Controls.Add(this.chkDropDownCalStats);
            this.gbStatistics.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.gbStatistics, "gbStatistics");
            this.gbStatistics.Name = "gbStatistics";
            this.gbStatistics.TabStop = false;
            // 
            // chkCreationTimeSummary
            // 
            resources.ApplyResources(this.chkCreationTimeSummary, "chkCreationTimeSummary");
            this.chkCreationTimeSummary.Name = "chkCreationTimeSummary";
            // 
            // chkDropDownCalStats
            // 
            resources.ApplyResources(this.chkDropDownCalStats, "chkDropDownCalStats");
            this.chkDropDownCalStats.Name = "chkDropDownCalStats";
            // 
            // gbActivitiesRec
            // 
            this.gbActivitiesRec.Controls.Add(this.chkDropDownCal);
            this.gbActivitiesRec.Controls.Add(this.chkActivityRecSingleDay);
            this.gbActivitiesRec.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.gbActivitiesRec, "gbActivitiesRec");
            this.gbActivitiesRec.Name = "gbActivitiesRec";
            this.gbActivitiesRec.TabStop = false;
            // 
            // chkDropDownCal
            // 
            resources.ApplyResources(this.chkDropDownCal, "chkDropDownCal");
            this.chkDropDownCal.Name = "chkDropDownCal";
            // 
            // chkActivityRecSingleDay
            // 
            resources.ApplyResources(this.chkActivityRecSingleDay, "chkActivityRecSingleDay");
            this.chkActivityRecSingleDay.Name = "chkActivityRecSingleDay";
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.chkJobPadRegular);
            this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // chkJobPadRegular
            // 
            resources.ApplyResources(this.chkJobPadRegular, "chkJobPadRegular");
            this.chkJobPadRegular.Name = "chkJobPadRegular";
            // 
            // tabDatabase
            // 
            this.tabDatabase.Controls.Add(this.gbReviewActivity);
            this.tabDatabase.Controls.Add(this.gbDatabaseClose);
            this.tabDatabase.Controls.Add(this.gbDatabaseOpen);
            resources.ApplyResources(this.tabDatabase, "tabDatabase");
            this.tabDatabase.Name = "tabDatabase";
            // 
            // gbReviewActivity
            // 
            this.gbReviewActivity.Controls.Add(this.checkReviewAfterWortkItems);
            this.gbReviewActivity.Controls.Add(this.chkReviewAfterTaskTree);
            this.gbReviewActivity.Controls.Add(this.chkReviewAfterSysTray);
            this.gbReviewActivity.Controls.Add(this.chkReviewAfterJobPad);
            this.gbReviewActivity.Controls.Add(this.lblReviewActDesc);
            this.gbReviewActivity.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.gbReviewActivity, "gbReviewActivity");
            this.gbReviewActivity.Name = "gbReviewActivity";
            this.gbReviewActivity.TabStop = false;
            // 
            // checkReviewAfterWortkItems
            // 
            resources.ApplyResources(this.checkReviewAfterWortkItems, "checkReviewAfterWortkItems");
            this.checkReviewAfterWortkItems.Name = "checkReviewAfterWortkItems";
            this.checkReviewAfterWortkItems.UseVisualStyleBackColor = true;
            // 
            // chkReviewAfterTaskTree
            // 
            resources.ApplyResources(this.chkReviewAfterTaskTree, "chkReviewAfterTaskTree");
            this.chkReviewAfterTaskTree.Name = "chkReviewAfterTaskTree";
            // 
            // chkReviewAfterSysTray
            // 
            resources.ApplyResources(this.chkReviewAfterSysTray, "chkReviewAfterSysTray");
            this.chkReviewAfterSysTray.Name = "chkReviewAfterSysTray";
            // 
            // chkReviewAfterJobPad
            // 
            resources.ApplyResources(this.chkReviewAfterJobPad, "chkReviewAfterJobPad");
            this.chkReviewAfterJobPad.Name = "chkReviewAfterJobPad";
            // 
            // lblReviewActDesc
            // 
            this.lblReviewActDesc.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.lblReviewActDesc, "lblReviewActDesc");
            this.lblReviewActDesc.Name = "lblReviewActDesc";
            // 
            // gbDatabaseClose
            // 
            resources.ApplyResources(this.gbDatabaseClose, "gbDatabaseClose");
            this.gbDatabaseClose.Controls.Add(this.lblSysDownTaskRunning);
            this.gbDatabaseClose.Controls.Add(this.lblAppExitTaskRunning);
            this.gbDatabaseClose.Controls.Add(this.cmdActionSysDownRunTask);
            this.gbDatabaseClose.Controls.Add(this.cmdActionAppExitRunTask);
            this.gbDatabaseClose.Controls.Add(this.cmdActionDbCloseRunTask);
            this.gbDatabaseClose.Controls.Add(this.lblDbCloseTaskRunning);
            this.gbDatabaseClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.gbDatabaseClose.Name = "gbDatabaseClose";
            this.gbDatabaseClose.TabStop = false;
            // 
            // lblSysDownTaskRunning
            // 
            resources.ApplyResources(this.lblSysDownTaskRunning, "lblSysDownTaskRunning");
            this.lblSysDownTaskRunning.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblSysDownTaskRunning.Name = "lblSysDownTaskRunning";
            // 
            // lblAppExitTaskRunning
            // 
            resources.ApplyResources(this.lblAppExitTaskRunning, "lblAppExitTaskRunning");
            this.lblAppExitTaskRunning.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblAppExitTaskRunning.Name = "lblAppExitTaskRunning";
            // 
            // cmdActionSysDownRunTask
            // 
            this.cmdActionSysDownRunTask.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmdActionSysDownRunTask, "cmdActionSysDownRunTask");
            this.cmdActionSysDownRunTask.Items.AddRange(new object[] {
            resources.GetString("cmdActionSysDownRunTask.Items"),
            resources.GetString("cmdActionSysDownRunTask.Items1"),
            resources.GetString("cmdActionSysDownRunTask.Items2")});
            this.cmdActionSysDownRunTask.Name = "cmdActionSysDownRunTask";
            // 
            // cmdActionAppExitRunTask
            // 
            this.cmdActionAppExitRunTask.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmdActionAppExitRunTask, "cmdActionAppExitRunTask");
            this.cmdActionAppExitRunTask.Items.AddRange(new object[] {
            resources.GetString("cmdActionAppExitRunTask.Items"),
            resources.GetString("cmdActionAppExitRunTask.Items1"),
            resources.GetString("cmdActionAppExitRunTask.Items2"),
            resources.GetString("cmdActionAppExitRunTask.Items3")});
            this.cmdActionAppExitRunTask.Name = "cmdActionAppExitRunTask";
            // 
            // cmdActionDbCloseRunTask
            // 
            this.cmdActionDbCloseRunTask.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmdActionDbCloseRunTask, "cmdActionDbCloseRunTask");
            this.cmdActionDbCloseRunTask.Items.AddRange(new object[] {
            resources.GetString("cmdActionDbCloseRunTask.Items"),
            resources.GetString("cmdActionDbCloseRunTask.Items1"),
            resources.GetString("cmdActionDbCloseRunTask.Items2"),
            resources.GetString("cmdActionDbCloseRunTask.Items3")});
            this.cmdActionDbCloseRunTask.Name = "cmdActionDbCloseRunTask";
            // 
            // lblDbCloseTaskRunning
            // 
            resources.ApplyResources(this.lblDbCloseTaskRunning, "lblDbCloseTaskRunning");
            this.lblDbCloseTaskRunning.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblDbCloseTaskRunning.Name = "lblDbCloseTaskRunning";
            // 
            // gbDatabaseOpen
            // 
            resources.ApplyResources(this.gbDatabaseOpen, "gbDatabaseOpen");
            this.gbDatabaseOpen.Controls.Add(this.lblDbOpenWarnMinutes);
            this.gbDatabaseOpen.Controls.Add(this.cmbDbOpenWarnMinutes);
            this.gbDatabaseOpen.Controls.Add(this.chkDbOpenWarnRunning);
            this.gbDatabaseOpen.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.gbDatabaseOpen.Name = "gbDatabaseOpen";
            this.gbDatabaseOpen.TabStop = false;
            // 
            // lblDbOpenWarnMinutes
            // 
            this.lblDbOpenWarnMinutes.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.lblDbOpenWarnMinutes, "lblDbOpenWarnMinutes");
            this.lblDbOpenWarnMinutes.Name = "lblDbOpenWarnMinutes";
            // 
            // cmbDbOpenWarnMinutes
            // 
            resources.ApplyResources(this.cmbDbOpenWarnMinutes, "cmbDbOpenWarnMinutes");
            this.cmbDbOpenWarnMinutes.Items.AddRange(new object[] {
            resources.GetString("cmbDbOpenWarnMinutes.Items"),
            resources.GetString("cmbDbOpenWarnMinutes.Items1"),
            resources.GetString("cmbDbOpenWarnMinutes.Items2"),
            resources.GetString("cmbDbOpenWarnMinutes.Items3"),
            resources.GetString("cmbDbOpenWarnMinutes.Items4"),
            resources.GetString("cmbDbOpenWarnMinutes.Items5"),
            resources.GetString("cmbDbOpenWarnMinutes.Items6"),
            resources.GetString("cmbDbOpenWarnMinutes.Items7"),
            resources.GetString("cmbDbOpenWarnMinutes.Items8"),
            resources.GetString("cmbDbOpenWarnMinutes.Items9")});
            this.cmbDbOpenWarnMinutes.Name = "cmbDbOpenWarnMinutes";
            // 
            // chkDbOpenWarnRunning
            // 
            resources.ApplyResources(this.chkDbOpenWarnRunning, "chkDbOpenWarnRunning");
            this.chkDbOpenWarnRunning.Name = "chkDbOpenWarnRunning";
            this.chkDbOpenWarnRunning.CheckedChanged += new System.EventHandler(this.chkDbOpenWarnRunning_CheckedChanged);
            // 
            // tabFormats
            // 
            this.tabFormats.Controls.Add(this.gbFormatStatistics);
            this.tabFormats.Controls.Add(this.gbFormatActivities);
            resources.ApplyResources(this.tabFormats, "tabFormats");
            this.tabFormats.Name = "tabFormats";
            // 
            // gbFormatStatistics
            // 
            resources.ApplyResources(this.gbFormatStatistics, "gbFormatStatistics");
            this.gbFormatStatistics.Controls.Add(this.cmbHoursForDay);
            this.gbFormatStatistics.Controls.Add(this.chkUseDaysForHours);
            this.gbFormatStatistics.Controls.Add(this.radioFmtStatHHMMSS);
            this.gbFormatStatistics.Controls.Add(this.radioFmtStatHHMM);
            this.gbFormatStatistics.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.gbFormatStatistics.Name = "gbFormatStatistics";
            this.gbFormatStatistics.TabStop = false;
            // 
            // cmbHoursForDay
            // 
            resources.ApplyResources(this.cmbHoursForDay, "cmbHoursForDay");
            this.cmbHoursForDay.Items.AddRange(new object[] {
            resources.GetString("cmbHoursForDay.Items"),
            resources.GetString("cmbHoursForDay.Items1"),
            resources.GetString("cmbHoursForDay.Items2")});
            this.cmbHoursForDay.Name = "cmbHoursForDay";
            // 
            // chkUseDaysForHours
            // 
            resources.ApplyResources(this.chkUseDaysForHours, "chkUseDaysForHours");
            this.chkUseDaysForHours.Name = "chkUseDaysForHours";
            this.chkUseDaysForHours.CheckedChanged += new System.EventHandler(this.chkUseDaysForHours_CheckedChanged);
            // 
            // radioFmtStatHHMMSS
            // 
            resources.ApplyResources(this.radioFmtStatHHMMSS, "radioFmtStatHHMMSS");
            this.radioFmtStatHHMMSS.Name = "radioFmtStatHHMMSS";
            // 
            // radioFmtStatHHMM
            // 
            resources.ApplyResources(this.radioFmtStatHHMM, "radioFmtStatHHMM");
            this.radioFmtStatHHMM.Name = "radioFmtStatHHMM";
            // 
            // gbFormatActivities
            // 
            this.gbFormatActivities.Controls.Add(this.pnlWorkItems1);
            this.gbFormatActivities.Controls.Add(this.pnlWorkItems2);
            this.gbFormatActivities.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.gbFormatActivities, "gbFormatActivities");
            this.gbFormatActivities.Name = "gbFormatActivities";
            this.gbFormatActivities.TabStop = false;
            // 
            // pnlWorkItems1
            // 
            this.pnlWorkItems1.Controls.Add(this.lblFormatForItems);
            this.pnlWorkItems1.Controls.Add(this.radioFmtActHHMMSS);
            this.pnlWorkItems1.Controls.Add(this.radioFmtActHHMM);
            resources.ApplyResources(this.pnlWorkItems1, "pnlWorkItems1");
            this.pnlWorkItems1.Name = "pnlWorkItems1";
            // 
            // lblFormatForItems
            // 
            resources.ApplyResources(this.lblFormatForItems, "lblFormatForItems");
            this.lblFormatForItems.Name = "lblFormatForItems";
            // 
            // radioFmtActHHMMSS
            // 
            resources.ApplyResources(this.radioFmtActHHMMSS, "radioFmtActHHMMSS");
            this.radioFmtActHHMMSS.Name = "radioFmtActHHMMSS";
            // 
            // radioFmtActHHMM
            // 
            resources.ApplyResources(this.radioFmtActHHMM, "radioFmtActHHMM");
            this.radioFmtActHHMM.Name = "radioFmtActHHMM";
            // 
            // pnlWorkItems2
            // 
            this.pnlWorkItems2.Controls.Add(this.lblFormatForStatusBar);
            this.pnlWorkItems2.Controls.Add(this.radioFmtActStatusHHMMSS);
            this.pnlWorkItems2.Controls.Add(this.radioFmtActStatusHHMM);
            resources.ApplyResources(this.pnlWorkItems2, "pnlWorkItems2");
            this.pnlWorkItems2.Name = "pnlWorkItems2";
            // 
            // lblFormatForStatusBar
            // 
            resources.ApplyResources(this.lblFormatForStatusBar, "lblFormatForStatusBar");
            this.lblFormatForStatusBar.Name = "lblFormatForStatusBar";
            // 
            // radioFmtActStatusHHMMSS
            // 
            resources.ApplyResources(this.radioFmtActStatusHHMMSS, "radioFmtActStatusHHMMSS");
            this.radioFmtActStatusHHMMSS.Name = "radioFmtActStatusHHMMSS";
            // 
            // radioFmtActStatusHHMM
            // 
            resources.ApplyResources(this.radioFmtActStatusHHMM, "radioFmtActStatusHHMM");
            this.radioFmtActStatusHHMM.Name = "radioFmtActStatusHHMM";
            // 
            // tabConfirm
            // 
            this.tabConfirm.Controls.Add(this.gbConfirmations);
            resources.ApplyResources(this.tabConfirm, "tabConfirm");
            this.tabConfirm.Name = "tabConfirm";
            // 
            // gbConfirmations
            // 
            resources.ApplyResources(this.gbConfirmations, "gbConfirmations");
            this.gbConfirmations.Controls.Add(this.cmbAskJobCancel);
            this.gbConfirmations.Controls.Add(this.cmbAskDelActivity);
            this.gbConfirmations.Controls.Add(this.cmbAskDelTask);
            this.gbConfirmations.Controls.Add(this.lblAskJobCancel);
            this.gbConfirmations.Controls.Add(this.lblAskDelActivity);
            this.gbConfirmations.Controls.Add(this.lblAskDelTask);
            this.gbConfirmations.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.gbConfirmations.Name = "gbConfirmations";
            this.gbConfirmations.TabStop = false;
            // 
            // cmbAskJobCancel
            // 
            this.cmbAskJobCancel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbAskJobCancel, "cmbAskJobCancel");
            this.cmbAskJobCancel.Items.AddRange(new object[] {
            resources.GetString("cmbAskJobCancel.Items"),
            resources.GetString("cmbAskJobCancel.Items1")});
            this.cmbAskJobCancel.Name = "cmbAskJobCancel";
            // 
            // cmbAskDelActivity
            // 
            this.cmbAskDelActivity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbAskDelActivity, "cmbAskDelActivity");
            this.cmbAskDelActivity.Items.AddRange(new object[] {
            resources.GetString("cmbAskDelActivity.Items"),
            resources.GetString("cmbAskDelActivity.Items1")});
            this.cmbAskDelActivity.Name = "cmbAskDelActivity";
            // 
            // cmbAskDelTask
            // 
            this.cmbAskDelTask.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbAskDelTask, "cmbAskDelTask");
            this.cmbAskDelTask.Items.AddRange(new object[] {
            resources.GetString("cmbAskDelTask.Items"),
            resources.GetString("cmbAskDelTask.Items1"),
            resources.GetString("cmbAskDelTask.Items2")});
            this.cmbAskDelTask.Name = "cmbAskDelTask";
            // 
            // lblAskJobCancel
            // 
            this.lblAskJobCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.lblAskJobCancel, "lblAskJobCancel");
            this.lblAskJobCancel.Name = "lblAskJobCancel";
            // 
            // lblAskDelActivity
            // 
            this.lblAskDelActivity.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.lblAskDelActivity, "lblAskDelActivity");
            this.lblAskDelActivity.Name = "lblAskDelActivity";
            // 
            // lblAskDelTask
            // 
            this.lblAskDelTask.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.lblAskDelTask, "lblAskDelTask");
            this.lblAskDelTask.Name = "lblAskDelTask";
            // 
            // tabQuantum
            // 
            this.tabQuantum.Controls.Add(this.gbShortestActivity);
            this.tabQuantum.Controls.Add(this.gbQuantum);
            resources.ApplyResources(this.tabQuantum, "tabQuantum");
            this.tabQuantum.Name = "tabQuantum";
            // 
            // gbShortestActivity
            // 
            resources.ApplyResources(this.gbShortestActivity, "gbShortestActivity");
            this.gbShortestActivity.Controls.Add(this.chkDbShortestAskBeforeDelete);
            this.gbShortestActivity.Controls.Add(this.lblShortestSec);
            this.gbShortestActivity.Controls.Add(this.tbShortest);
            this.gbShortestActivity.Controls.Add(this.chkShortestTask);
            this.gbShortestActivity.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.gbShortestActivity.Name = "gbShortestActivity";
            this.gbShortestActivity.TabStop = false;
            // 
            // chkDbShortestAskBeforeDelete
            // 
            resources.ApplyResources(this.chkDbShortestAskBeforeDelete, "chkDbShortestAskBeforeDelete");
            this.chkDbShortestAskBeforeDelete.Name = "chkDbShortestAskBeforeDelete";
            // 
            // lblShortestSec
            // 
            this.lblShortestSec.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.lblShortestSec, "lblShortestSec");
            this.lblShortestSec.Name = "lblShortestSec";
            // 
            // tbShortest
            // 
            resources.ApplyResources(this.tbShortest, "tbShortest");
            this.tbShortest.Name = "tbShortest";
            // 
            // chkShortestTask
            // 
            resources.ApplyResources(this.chkShortestTask, "chkShortestTask");
            this.chkShortestTask.Name = "chkShortestTask";
            this.chkShortestTask.CheckedChanged += new System.EventHandler(this.chkShortestTask_CheckedChanged);
            // 
            // gbQuantum
            // 
            resources.ApplyResources(this.gbQuantum, "gbQuantum");
            this.gbQuantum.Controls.Add(this.radioCalcWhole);
            this.gbQuantum.Controls.Add(this.radioCalcRound);
            this.gbQuantum.Controls.Add(this.radioCalcStarted);
            this.gbQuantum.Controls.Add(this.lblQuantumFormula);
            this.gbQuantum.Controls.Add(this.cmbTimeQuantum);
            this.gbQuantum.Controls.Add(this.lblQuantum);
            this.gbQuantum.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.gbQuantum.Name = "gbQuantum";
            this.gbQuantum.TabStop = false;
            // 
            // radioCalcWhole
            // 
            resources.ApplyResources(this.radioCalcWhole, "radioCalcWhole");
            this.radioCalcWhole.Name = "radioCalcWhole";
            // 
            // radioCalcRound
            // 
            resources.ApplyResources(this.radioCalcRound, "radioCalcRound");
            this.radioCalcRound.Name = "radioCalcRound";
            // 
            // radioCalcStarted
            // 
            resources.ApplyResources(this.radioCalcStarted, "radioCalcStarted");
            this.radioCalcStarted.Name = "radioCalcStarted";
            // 
            // lblQuantumFormula
            // 
            this.lblQuantumFormula.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.lblQuantumFormula, "lblQuantumFormula");
            this.lblQuantumFormula.Name = "lblQuantumFormula";
            // 
            // cmbTimeQuantum
            // 
            this.cmbTimeQuantum.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbTimeQuantum, "cmbTimeQuantum");
            this.cmbTimeQuantum.Items.AddRange(new object[] {
            resources.GetString("cmbTimeQuantum.Items"),
            resources.GetString("cmbTimeQuantum.Items1"),
            resources.GetString("cmbTimeQuantum.Items2"),
            resources.GetString("cmbTimeQuantum.Items3"),
            resources.GetString("cmbTimeQuantum.Items4"),
            resources.GetString("cmbTimeQuantum.Items5"),
            resources.GetString("cmbTimeQuantum.Items6"),
            resources.GetString("cmbTimeQuantum.Items7"),
            resources.GetString("cmbTimeQuantum.Items8"),
            resources.GetString("cmbTimeQuantum.Items9"),
            resources.GetString("cmbTimeQuantum.Items10"),
            resources.GetString("cmbTimeQuantum.Items11"),
            resources.GetString("cmbTimeQuantum.Items12"),
            resources.GetString("cmbTimeQuantum.Items13"),
            resources.GetString("cmbTimeQuantum.Items14")});
            this.cmbTimeQuantum.Name = "cmbTimeQuantum";
            // 
            // lblQuantum
            // 
            this.lblQuantum.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.lblQuantum, "lblQuantum");
            this.lblQuantum.Name = "lblQuantum";
            // 
            // tabSysTray
            // 
            this.tabSysTray.Controls.Add(this.gbTaskBar);
            this.tabSysTray.Controls.Add(this.gbSysTray);
            this.tabSysTray.Controls.Add(this.gbBalloonReminders);
            resources.ApplyResources(this.tabSysTray, "tabSysTray");
            this.tabSysTray.Name = "tabSysTray";
            // 
            // gbTaskBar
            // 
            resources.ApplyResources(this.gbTaskBar, "gbTaskBar");
            this.gbTaskBar.Controls.Add(this.tbSupportNever);
            this.gbTaskBar.Controls.Add(this.tbSupportMinimized);
            this.gbTaskBar.Controls.Add(this.tbSupportAlways);
            this.gbTaskBar.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.gbTaskBar.Name = "gbTaskBar";
            this.gbTaskBar.TabStop = false;
            // 
            // tbSupportNever
            // 
            resources.ApplyResources(this.tbSupportNever, "tbSupportNever");
            this.tbSupportNever.Name = "tbSupportNever";
            // 
            // tbSupportMinimized
            // 
            resources.ApplyResources(this.tbSupportMinimized, "tbSupportMinimized");
            this.tbSupportMinimized.Name = "tbSupportMinimized";
            // 
            // tbSupportAlways
            // 
            resources.ApplyResources(this.tbSupportAlways, "tbSupportAlways");
            this.tbSupportAlways.Name = "tbSupportAlways";
            // 
            // gbSysTray
            // 
            resources.ApplyResources(this.gbSysTray, "gbSysTray");
            this.gbSysTray.Controls.Add(this.stSupportAlways);
            this.gbSysTray.Controls.Add(this.stSupportSt);
            this.gbSysTray.Controls.Add(this.stSupportReg);
            this.gbSysTray.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.gbSysTray.Name = "gbSysTray";
            this.gbSysTray.TabStop = false;
            // 
            // stSupportAlways
            // 
            resources.ApplyResources(this.stSupportAlways, "stSupportAlways");
            this.stSupportAlways.Name = "stSupportAlways";
            this.stSupportAlways.CheckedChanged += new System.EventHandler(this.stSupportAlways_CheckedChanged);
            // 
            // stSupportSt
            // 
            resources.ApplyResources(this.stSupportSt, "stSupportSt");
            this.stSupportSt.Name = "stSupportSt";
            this.stSupportSt.CheckedChanged += new System.EventHandler(this.stSupportSt_CheckedChanged);
            // 
            // stSupportReg
            // 
            resources.ApplyResources(this.stSupportReg, "stSupportReg");
            this.stSupportReg.Name = "stSupportReg";
            this.stSupportReg.CheckedChanged += new System.EventHandler(this.stSupportReg_CheckedChanged);
            // 
            // gbBalloonReminders
            // 
            this.gbBalloonReminders.Controls.Add(this.pckRemindLate);
            this.gbBalloonReminders.Controls.Add(this.lblRemindWorkingLong);
            this.gbBalloonReminders.Controls.Add(this.txtRemindWorkingLong);
            this.gbBalloonReminders.Controls.Add(this.lblRemindEveryMins);
            this.gbBalloonReminders.Controls.Add(this.txtRemindEveryMins);
            this.gbBalloonReminders.Controls.Add(this.chkRemindLate);
            this.gbBalloonReminders.Controls.Add(this.chkRemindTaskTooLong);
            this.gbBalloonReminders.Controls.Add(this.chkRemindEveryMins);
            this.gbBalloonReminders.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.gbBalloonReminders, "gbBalloonReminders");
            this.gbBalloonReminders.Name = "gbBalloonReminders";
            this.gbBalloonReminders.TabStop = false;
            // 
            // pckRemindLate
            // 
            this.pckRemindLate.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            resources.ApplyResources(this.pckRemindLate, "pckRemindLate");
            this.pckRemindLate.Name = "pckRemindLate";
            this.pckRemindLate.ShowUpDown = true;
            // 
            // lblRemindWorkingLong
            // 
            this.lblRemindWorkingLong.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.lblRemindWorkingLong, "lblRemindWorkingLong");
            this.lblRemindWorkingLong.Name = "lblRemindWorkingLong";
            // 
            // txtRemindWorkingLong
            // 
            resources.ApplyResources(this.txtRemindWorkingLong, "txtRemindWorkingLong");
            this.txtRemindWorkingLong.Name = "txtRemindWorkingLong";
            // 
            // lblRemindEveryMins
            // 
            this.lblRemindEveryMins.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.lblRemindEveryMins, "lblRemindEveryMins");
            this.lblRemindEveryMins.Name = "lblRemindEveryMins";
            // 
            // txtRemindEveryMins
            // 
            resources.ApplyResources(this.txtRemindEveryMins, "txtRemindEveryMins");
            this.txtRemindEveryMins.Name = "txtRemindEveryMins";
            // 
            // chkRemindLate
            // 
            resources.ApplyResources(this.chkRemindLate, "chkRemindLate");
            this.chkRemindLate.Name = "chkRemindLate";
            this.chkRemindLate.CheckedChanged += new System.EventHandler(this.chkRemindLate_CheckedChanged);
            // 
            // chkRemindTaskTooLong
            // 
            resources.ApplyResources(this.chkRemindTaskTooLong, "chkRemindTaskTooLong");
            this.chkRemindTaskTooLong.Name = "chkRemindTaskTooLong";
            this.chkRemindTaskTooLong.CheckedChanged += new System.EventHandler(this.chkRemindTaskTooLong_CheckedChanged);
            // 
            // chkRemindEveryMins
            // 
            resources.ApplyResources(this.chkRemindEveryMins, "chkRemindEveryMins");
            this.chkRemindEveryMins.Name = "chkRemindEveryMins";
            this.chkRemindEveryMins.CheckedChanged += new System.EventHandler(this.chkRemindEveryMins_CheckedChanged);
            // 
            // settingsError
            // 
            this.settingsError.ContainerControl = this;
            resources.ApplyResources(this.settingsError, "settingsError");
            // 
            // SettingsForm
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsForm";
            this.ShowInTaskbar = false;
            this.groupBox1.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.tabControl.ResumeLayout(false);
            this.tabGeneral.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.tabWindows.ResumeLayout(false);
            this.gbMainWindow.ResumeLayout(false);
            this.gbMainWindow.PerformLayout();
            this.gbStatistics.ResumeLayout(false);
            this.gbStatistics.PerformLayout();
            this.gbActivitiesRec.ResumeLayout(false);
            this.gbActivitiesRec.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.tabDatabase.ResumeLayout(false);
            this.gbReviewActivity.ResumeLayout(false);
            this.gbReviewActivity.PerformLayout();
            this.gbDatabaseClose.ResumeLayout(false);
            this.gbDatabaseClose.PerformLayout();
            this.gbDatabaseOpen.ResumeLayout(false);
            this.tabFormats.ResumeLayout(false);
            this.gbFormatStatistics.ResumeLayout(false);
            this.gbFormatActivities.ResumeLayout(false);
            this.pnlWorkItems1.ResumeLayout(false);
            this.pnlWorkItems1.PerformLayout();
            this.pnlWorkItems2.ResumeLayout(false);
            this.pnlWorkItems2.PerformLayout();
            this.tabConfirm.ResumeLayout(false);
            this.gbConfirmations.ResumeLayout(false);
            this.tabQuantum.ResumeLayout(false);
            this.gbShortestActivity.ResumeLayout(false);
            this.gbShortestActivity.PerformLayout();
            this.gbQuantum.ResumeLayout(false);
            this.tabSysTray.ResumeLayout(false);
            this.gbTaskBar.ResumeLayout(false);
            this.gbSysTray.ResumeLayout(false);
            this.gbBalloonReminders.ResumeLayout(false);
            this.gbBalloonReminders.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.settingsError)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Shares DisplayHelpDialog with F1, so both open the same topic for the current tab.
        /// </summary>
        private void btnHelp_Click(object sender, EventArgs e)
        {
            DisplayHelpDialog();
        }

        /// <summary>
        /// F1 shows the topic for the current tab. The request is marked handled before the base
        /// call so it is not passed on to the parent.
        /// </summary>
        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            DisplayHelpDialog();
            hevent.Handled = true;
            base.OnHelpRequested(hevent);
        }

        /// <summary>
        /// Picks the help topic by the selected tab. A tab not listed here opens nothing.
        /// </summary>
        private void DisplayHelpDialog()
        {
            // The selected tab is compared by reference against each page field. Each tab matches
            // at most once, so the order of the checks does not matter.
            if (tabControl.SelectedTab == tabGeneral)
            {
                CyroRo.App.HelpCenter.ShowTopic(CyroRo.App.HelpCenterId.DialogSettingsTabGeneral);
                return;
            }

            if (tabControl.SelectedTab == tabFormats)
            {
                CyroRo.App.HelpCenter.ShowTopic(CyroRo.App.HelpCenterId.DialogSettingsTabFormats);
                return;
            }

            if (tabControl.SelectedTab == tabDatabase)
            {
                CyroRo.App.HelpCenter.ShowTopic(CyroRo.App.HelpCenterId.DialogSettingsTabDatabase);
                return;
            }

            if (tabControl.SelectedTab == tabSysTray)
            {
                CyroRo.App.HelpCenter.ShowTopic(CyroRo.App.HelpCenterId.DialogSettingsTabSysTray);
                return;
            }

            if (tabControl.SelectedTab == tabConfirm)
            {
                CyroRo.App.HelpCenter.ShowTopic(CyroRo.App.HelpCenterId.DialogSettingsTabConfirmations);
                return;
            }

            if (tabControl.SelectedTab == tabQuantum)
            {
                CyroRo.App.HelpCenter.ShowTopic(CyroRo.App.HelpCenterId.DialogSettingsTabQuantum);
                return;
            }

            if (tabControl.SelectedTab == tabWindows)
            {
                CyroRo.App.HelpCenter.ShowTopic(CyroRo.App.HelpCenterId.DialogSettingsTabWindows);
                return;
            }
        }

        #region Metody obsługi zdarzeń

        /// <summary>
        /// All three tray radios share the same handler body, so any tray change reapplies the
        /// taskbar rules.
        /// </summary>
        private void stSupportReg_CheckedChanged(object sender, EventArgs e)
        {
            AdjustTaskBarButtons();
        }

        private void stSupportSt_CheckedChanged(object sender, EventArgs e)
        {
            AdjustTaskBarButtons();
        }

        private void stSupportAlways_CheckedChanged(object sender, EventArgs e)
        {
            AdjustTaskBarButtons();
        }

        private void chkDbOpenWarnRunning_CheckedChanged(object sender, EventArgs e)
        {
            AdjustDbOpen();
        }

        private void chkShortestTask_CheckedChanged(object sender, EventArgs e)
        {
            AdjustShortestActivity();
        }

        /// <summary>
        /// The ask box is disabled along with the threshold but keeps its check. SaveSettings
        /// ignores it while chkShortestTask is off.
        /// </summary>
        private void AdjustShortestActivity()
        {
            tbShortest.Enabled = chkShortestTask.Checked;
            lblShortestSec.Enabled = chkShortestTask.Checked;
            chkDbShortestAskBeforeDelete.Enabled = chkShortestTask.Checked;
        }

        /// <summary>
        /// Only the day-length combo is toggled. VerifyDialog still checks its text when it is
        /// disabled.
        /// </summary>
        private void AdjustReplaceHoursWithDays()
        {
            cmbHoursForDay.Enabled = chkUseDaysForHours.Checked;
        }

        /// <summary>
        /// Runs on changes of chkMaxRecentlyUsedDatabases only. LoadSettings sets the initial
        /// enabled state itself.
        /// </summary>
        private void AdjustMaxRecentlyUsedDatabases()
        {
            tbMaxRecentDatabases.Enabled = chkMaxRecentlyUsedDatabases.Checked;
        }

        /// <summary>
        /// The dialog closes with OK only after validation passes. Otherwise it stays open on the
        /// tab VerifyDialog selected.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            if (!VerifyDialog())
            {
                return;
            }

            // OK is reported only from here. Cancel comes from btnCancel, whose DialogResult is
            // Cancel and which is also the form's CancelButton.
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private bool VerifyDialog()
        {
            // Every validator runs before any result is looked at, so each invalid field gets its
            // error mark in one pass. The checks below then switch to the first failing tab in
            // this fixed order.
            bool isMaxRecentOk = CyroRo.UiValidator.SettingMaxRecentDatabases(settingsError, tbMaxRecentDatabases, lblMaxRecentDatabases);

            // The validators run whatever the Enabled state of their controls. A disabled box with
            // bad text still blocks OK.
            bool isCalendarDayLengthOk = CyroRo.UiValidator.SettingDayLength(settingsError, cmbHoursForDay);


            // The warning minutes combo is validated even when the warning checkbox is off.
            bool isCheckMinutesOk = CyroRo.UiValidator.SettingRunningTask(settingsError, 
                cmbDbOpenWarnMinutes, lblDbOpenWarnMinutes);

            // The threshold text is validated even when short-activity cleanup is off.
            bool isShortestTaskOk = CyroRo.UiValidator.SettingShortestAct(settingsError, tbShortest, lblShortestSec);


            // Both reminder boxes are validated, and both sit on tabSysTray.
            bool isReminderEveryMinsOk = CyroRo.UiValidator.SettingReminderEveryMins(settingsError, txtRemindEveryMins, lblRemindEveryMins);
            bool isReminderTooLongOk = CyroRo.UiValidator.SettingReminderTooLong(settingsError, txtRemindWorkingLong, lblRemindWorkingLong);



            // Only one tab can be shown, so the first failure in this order wins, while the error
            // marks on later tabs stay set.
            if (!isMaxRecentOk)
            {
                tabControl.SelectedTab = tabGeneral;
                return false;
            }

            if (!isCalendarDayLengthOk)
            {
                tabControl.SelectedTab = tabFormats;
                return false;
            }

            if (!isCheckMinutesOk)
            {
                tabControl.SelectedTab = tabDatabase;
                return false;
            }

            if (!isShortestTaskOk)
            {
                tabControl.SelectedTab = tabQuantum;
                return false;
            }

            // The two reminder results share one tab, so either failure selects tabSysTray.
            if (!isReminderEveryMinsOk || !isReminderTooLongOk)
            {
                tabControl.SelectedTab = tabSysTray;
                return false;
            }
            

            // Reached only when all six validators passed.
            return true;
        }

        private void chkUseDaysForHours_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps cmbHoursForDay enabled only while the days option is ticked.
            AdjustReplaceHoursWithDays();
        }

        private void chkRestoreEnv_CheckedChanged(object sender, EventArgs e)
        {
            // Turning environment restoration off here also clears the "only restore last
            // database" box.
            AdjustRestoration();
        }






        #region Zdarzenia dla panelu Appearence

        private void cmbUiLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any index change shows the notice, whether it comes from the user or from code.
            lblLangChangeAtStartUp.Visible = true;
        }

        #endregion




        #region Zdarzenia dla panelu SysTray

        private void chkRemindEveryMins_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the minutes box enabled only while its reminder is ticked.
            AdjustReminderEveryMins();
        }

        private void chkRemindTaskTooLong_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the too-long minutes box in step with its checkbox.
            AdjustReminderTooLong();
        }

        private void chkRemindLate_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the time picker in step with the late reminder checkbox.
            AdjustReminderTooLate();
        }

        #endregion


        private void chkMaxRecentlyUsedDatabases_CheckedChanged(object sender, EventArgs e)
        {
            // Enables the limit box only while the limit is on. The typed number stays and is
            // saved negated when the box is off.
            AdjustMaxRecentlyUsedDatabases();
        }




        #endregion

    }

}
