namespace CyroRo.App.Settings
{
    using Soldetix.Raldalor;
    using Soldetix.Raldalor.Framework.Forms;

    #region "Policy value-lookup enums"
    
    /// <summary>
	/// Policies for quantization formulas implementation.
	/// </summary>
	public enum PolicyQuantumFormula
	{
        /// <summary>Ceil</summary>
        Ceil,
        /// <summary>Round</summary>
        Round,
        /// <summary>Floor</summary>
        Floor
	}

    /// <summary>
    /// Policies for cancel timer confirmation display
    /// </summary>
    public enum PolicyCancelJob
    {
        /// <summary>Always confirm</summary>
        AlwaysAsk,
        /// <summary>Never confirm</summary>
        NeverAsk
    }

    /// <summary>
    /// Policies for running task abandoned
    /// </summary>
    public enum PolicyRunningTask
    {
        /// <summary>Always leave open (Done)</summary>
        Leave,
        /// <summary>Always stop (Cancel)</summary>
        Stop,
        /// <summary>Always cancel (Reactivate Parent)</summary>
        Cancel,
        /// <summary>Always ask</summary>
        Ask,
        /// <summary>Cancel pending action</summary>
        CancelAction,
    }
    
    /// <summary>
    /// Policies for activity deletion
    /// </summary>
    public enum PolicyDeleteWorkItem
    {
        /// <summary>Always confirm</summary>
        AlwaysAsk,
        /// <summary>Never confirm</summary>
        NeverAsk
    }

    /// <summary>
    /// Policies for task deletion
    /// </summary>
    public enum PolicyDeleteTask
    {
        /// <summary>Always confirm</summary>
        AlwaysAsk,
        /// <summary>Always confirm if task has activities and/or sub-tasks defined</summary>
        AskIfBusy,
        /// <summary>Never confirm</summary>
        NeverAsk
    }

    /// <summary>
    /// Policies for quantum selection
    /// </summary>
    public enum PolicyTimeQuantum
    {
        /// <summary>1 second</summary>
        Q1s,
        /// <summary>5 seconds</summary>
        Q5s,
        /// <summary>10 seconds</summary>
        Q10s,
        /// <summary>15 seconds</summary>
        Q15s,
        /// <summary>20 seconds</summary>
        Q20s,
        /// <summary>30 seconds</summary>
        Q30s,
        /// <summary>1 minute</summary>
        Q1m,
        /// <summary>2 minutes</summary>
        Q2m,
        /// <summary>5 minutes</summary>
        Q5m,
        /// <summary>6 minutes</summary>
        Q6m,
        /// <summary>10 minutes</summary>
        Q10m,
        /// <summary>15 minutes</summary>
        Q15m,
        /// <summary>20 minutes</summary>
        Q20m,
        /// <summary>30 minutes</summary>
        Q30m,
        /// <summary>1 hour</summary>
        Q1h
    }

    /// <summary>
    /// Policies for system tray usage
    /// </summary>
    public enum PolicySysTray
    {
        /// <summary>No system tray support on this OS</summary>
        NoSysTraySupport = 0,
        /// <summary>System tray or task bar</summary>
        SysTrayOrTaskBar = 1,
        /// <summary>On top level window close, if a job is running</summary>
        TrayAlwaysNoTaskBar = 2,
        /// <summary>Minimize to system tray if a job is running</summary>
        TrayAlwaysTaskBarMin = 3,
        /// <summary>Minimize to system tray even if no job is running</summary>
        TrayAlwaysTaskBarAlways = 4,
    }
    #endregion
}
