namespace CyroRo.App
{
    using System;
    using Soldetix.Raldalor;
    using Soldetix.Raldalor.Framework.Forms;

    /// <summary>
    /// HelpCenter id:s (context help)
    /// </summary>
    public enum HelpCenterId : int
    {
        /// <summary>
        /// Settings dialog tab General
        /// </summary>
        DialogSettingsTabGeneral = 16384,
        
        /// <summary>
        /// Settings dialog tab Formats
        /// </summary>
        DialogSettingsTabFormats = DialogSettingsTabGeneral + 1,

        /// <summary>
        /// Settings dialog tab Quantum
        /// </summary>
        DialogSettingsTabQuantum = DialogSettingsTabGeneral + 2,
        
        /// <summary>
        /// Settings dialog tab Database
        /// </summary>
        DialogSettingsTabDatabase = DialogSettingsTabGeneral + 3,
        
        /// <summary>
        /// Settings dialog tab Confirmations
        /// </summary>
        DialogSettingsTabConfirmations = DialogSettingsTabGeneral + 4,
        
        /// <summary>
        /// Settings dialog tab System
        /// </summary>
        DialogSettingsTabSysTray = DialogSettingsTabGeneral + 5,
        
        /// <summary>
        /// Settings dialog tab Windows
        /// </summary>
        DialogSettingsTabWindows = DialogSettingsTabGeneral + 6,
        
        /// <summary>
        /// Export Main, main/welcome page (most frequently used)
        /// </summary>
        DialogExportMainPage = DialogSettingsTabGeneral + 7,
        
        /// <summary>
        /// Export Main, task selection section
        /// </summary>
        DialogExportTaskSelection = DialogSettingsTabGeneral + 7,

        /// <summary>
        /// Create task dialog box
        /// </summary>
        DialogCreateOneTask = DialogSettingsTabGeneral + 8,

        /// <summary>
        /// Modify task dialog box
        /// </summary>
        DialogModifyOneTask = DialogSettingsTabGeneral + 9,

        /// <summary>
        /// Create activity dialog box
        /// </summary>
        DialogCreateOneActivity = DialogSettingsTabGeneral + 10,

        /// <summary>
        /// Modify activity dialog box
        /// </summary>
        DialogModifyOneActivity = DialogSettingsTabGeneral + 11,

        /// <summary>
        /// Jobpad activity dialog box
        /// </summary>
        DialogJobPadActivity = DialogSettingsTabGeneral + 12,

        /// <summary>
        /// Task chooser
        /// </summary>
        DialogTaskChooser = DialogSettingsTabGeneral + 13,

        /// <summary>
        /// Check version at 'www' dialog box
        /// </summary>
        DialogBoxCheckWeb = DialogSettingsTabGeneral + 14,

        /// <summary>
        /// Environment information dialog box
        /// </summary>
        DialogBoxEnvironment = DialogSettingsTabGeneral + 15,

        /// <summary>
        /// Code: CyroroMainActivities, Activities MDI child, task/activity manager
        /// </summary>
        AppWindowActivities = DialogSettingsTabGeneral + 16,
        
        /// <summary>
        /// Code: CyroroMainStatistics, Statistics top level window, reporting center
        /// </summary>
        AppWindowStatistics = DialogSettingsTabGeneral + 17,

        /// <summary>
        /// Delete task orphaned (empty), confirmation dialog
        /// </summary>
        InfDgl_DeleteTaskOrphaned = DialogSettingsTabGeneral + 18,

        /// <summary>
        /// Delete task used (empty but w/histories), question dialog
        /// </summary>
        InfDgl_DeleteTaskUsed = DialogSettingsTabGeneral + 18,

        /// <summary>
        /// Delete activity (work item), question dialog
        /// </summary>
        InfDgl_DeleteWorkitem = DialogSettingsTabGeneral + 19,

        /// <summary>
        /// Cancel the ongoing activity (Job Pad activity), question dialog
        /// </summary>
        InfDgl_CancelJob = DialogSettingsTabGeneral + 12,

        /// <summary>
        /// Abandon a short activity, question dialog
        /// </summary>
        InfDgl_AbandonShortTask = DialogSettingsTabGeneral + 2,

        /// <summary>
        /// Code: CyroroInfDlg_RunningTask, Action required on exit -- task running on exit, question dialog
        /// </summary>
        InfDgl_RunningTask = DialogSettingsTabGeneral + 3,

        /// <summary>
        /// Database converting, top level window
        /// </summary>
        DatabaseConverter = DialogSettingsTabGeneral + 4,
    }
}
