/*
 * Shared client contracts: version string constants, the ILogicExecutor abstraction for running
 * work against an ILogicTier, the interfaces through which adapters expose the selected task or
 * work item, and the TaskSelectionType classification they report.
 */
using System;
using System.Windows.Forms;
using Soldetix.Raldalor;
using Soldetix.Raldalor.Types;
using Soldetix.Raldalor.Framework;
using CyroRo.Server;

namespace CyroRo.App
    {
    internal static class AppVersion
        {
        private const string DefaultVersion = "1.5.0.0";
        internal const string VerExe = "1.5.0.0";
        internal const string VerCore = "1.5.0.0";
        internal const string VerClient = "1.5.0.0";
        internal const string VerOld = "1.5.0.0";
        }

    #region interface ILogicExecutor
    /// <summary>
    /// Callers pass a delegate that receives the logic tier. The overloads differ only in what
    /// comes back: nothing, an error object, or a query result.
    /// </summary>
    public interface ILogicExecutor
        {
        /// <summary>
        /// Überladung für Prozeduren ohne Fehlerrückgabe.
        /// </summary>
        void ExecuteLogic(Action<ILogicTier> logicProc);
        /// <summary>
        /// Überladung für Prozeduren mit Fehlerrückgabe.
        /// </summary>
        IRaldalorErr ExecuteLogic(Func<ILogicTier, IRaldalorErr> logicProc);
        /// <summary>
        /// Überladung für Funktionen.
        /// </summary>
        T ExecuteQuery<T>(Func<ILogicTier, T> logicProc);
        }
    #endregion
    #region interface CyroRo.App.ITaskSelectionProvider
    public interface ITaskSelectionProvider
        {
        TaskSelectionType TaskSelectionType { get; }
        DtoTask SelectedTask { get; }
        }
    #endregion

    /// <summary>
    /// Adds change notification to ITaskSelectionProvider; AdapterTaskTreeView implements it.
    /// </summary>
    public interface ITaskSelectionProviderEv
        : ITaskSelectionProvider
        {
        event Action<TaskSelectionType, DtoTask> SelectedTaskChanged;
        }

    public interface ITaskSelectionProviderSm
        {
        RaldalorInt SelectedTaskId { get; }
        }

    #region interface CyroRo.App.IWorkItemSelectionProvider
    public interface IWorkItemSelectionProvider
        {
        RaldalorInt SelectedWorkItemId { get; }
        DtoWorkItem SelectedWorkItem { get; }
        }
    #endregion

    /// <summary>
    /// None means nothing is selected, RootTask the root entry and RegularTask an actual task. The
    /// menu logic allows creating a new task under either of the latter two.
    /// </summary>
    public enum TaskSelectionType
        {
        None = 0,
        RootTask = 1,
        RegularTask = 2,
        }
    }
