/*
 * Creates views and adapters for the client. Every view is built on the logic tier of
 * CoreCtx.ServerHost, and GetLogic refuses to hand it out while the host is not open, naming the
 * calling factory method in the exception. Adapter methods check their required arguments for null
 * and then construct the adapter; AdapterShortcutsCombo's constructor is internal, so this class
 * is how outside code obtains one.
 */
using System;
using System.Windows.Forms;

using Soldetix.Raldalor;
using CyroRo.Server;
using CyroRo.App.Views;
using CyroRo.App.Adapters;
#warning reviewed 2010-04-07

namespace CyroRo.App
{	
	public static class ClientFactory
	{
    /// <summary>
    /// The procedure name passed in identifies which factory method was called when the host is
    /// closed.
    /// </summary>
    private static ILogicTier GetLogic(string procedureName)
		{
			if (!CoreCtx.ServerHost.IsOpen)
				throw ExceptionFactory.LogicNotOpen(procedureName);

			return CoreCtx.ServerHost.Logic;
		}
    public static ViewTaskHierarchy VTaskHierarchy()
		{
			// Each view factory passes its own qualified name so a failure points to the entry
			// used.
			return new ViewTaskHierarchy(GetLogic("ClientFactory.VTaskHierarchy"));
		}
		public static ViewTaskHierarchySm VTaskHierarchySm()
		{
			return new ViewTaskHierarchySm(GetLogic("ClientFactory.VTaskHierarchySm"));
		}
    /// <summary>
    /// Creates a ViewGeneric on the same logic tier as the other views, after the same open-host
    /// check.
    /// </summary>
    public static ViewGeneric VGeneric()
    { // Generic View (only useful for initialization of settings):
      return new ViewGeneric(GetLogic("ClientFactory.VGeneric"));
    }
    public static ViewJob VJob()
    {
      return new ViewJob(GetLogic("ClientFactory.VJob"));
    }
		public static ViewJobSm VJobSm()
		{
			return new ViewJobSm(GetLogic("ClientFactory.VJobSm"));
		}
    public static ViewShortcuts VShortcuts()
    {
      return new ViewShortcuts(GetLogic("ClientFactory.VShortcuts"));
    }
    public static ViewWorkItems VWorkItems()
		{
			return new ViewWorkItems(GetLogic("ClientFactory.VWorkItems"));
    }
    public static ViewStatistics VStatistics()
    {
      return new ViewStatistics(GetLogic("ClientFactory.VStatistics"));
    }

		// Adapters

		public static AdapterTaskTreeView ATaskTreeView(ViewTaskHierarchy viewTaskHierarchy, ViewJob viewJob, TaskTreeView treeView)
		{
			// All three dependencies are required; the first null one found is reported by name.
			if (viewTaskHierarchy == null)
				throw RaldalorAssert.ParameterIsNull("ClientFactory.ATaskTreeView", "viewTaskHierarchy");
			if (viewJob == null)
				throw RaldalorAssert.ParameterIsNull("ClientFactory.ATaskTreeView", "viewJob");
			if (treeView == null)
				throw RaldalorAssert.ParameterIsNull("ClientFactory.ATaskTreeView", "treeView");

			return new AdapterTaskTreeView(viewTaskHierarchy, viewJob, treeView);
		}
		public static AdapterTaskTreeViewSm ATaskTreeViewSm(ViewTaskHierarchySm viewTaskHierarchySm, TaskTreeView treeView)
		{
			if (viewTaskHierarchySm == null)
				throw RaldalorAssert.ParameterIsNull("ClientFactory.ATaskTreeViewSm", "viewTaskHierarchySm");
			if (treeView == null)
				throw RaldalorAssert.ParameterIsNull("ClientFactory.ATaskTreeViewSm", "treeView");

			return new AdapterTaskTreeViewSm(viewTaskHierarchySm, treeView);
		}

		public static AdapterShortcutsCombo AShortcutsCombo(ViewShortcuts viewShortcuts, ComboBox shortcutsCombo)
		{
			if (viewShortcuts == null)
				throw RaldalorAssert.ParameterIsNull("ClientFactory.AShortcutsCombo", "viewShortcuts");
			if (shortcutsCombo == null)
				throw RaldalorAssert.ParameterIsNull("ClientFactory.AShortcutsCombo", "shortcutsCombo");

			return new AdapterShortcutsCombo(viewShortcuts, shortcutsCombo);
		}
    /// <summary>
    /// Only the view and the list view are checked; formatProvider is passed on as given.
    /// </summary>
    public static AdapterWorkItemsList AWorkItemsList(ViewWorkItems viewWorkItems, IFormatProvider formatProvider, ListView workItemsListView)
    {
			if (viewWorkItems == null)
				throw RaldalorAssert.ParameterIsNull("ClientFactory.AWorkItemsList", "viewWorkItems");
      if (workItemsListView == null)
				throw RaldalorAssert.ParameterIsNull("ClientFactory.AWorkItemsList", "workItemsListView");
      
      return new AdapterWorkItemsList(viewWorkItems, formatProvider, workItemsListView);
      
    }
    public static AdapterStatistics AStatistics(ViewStatistics viewStatistics)
    {
			if (viewStatistics == null)
				throw RaldalorAssert.ParameterIsNull("ClientFactory.AStatistics", "viewStatistics");

      return new AdapterStatistics(viewStatistics);
    }
    /// <summary>
    /// The tray adapter takes two views, so both are checked before construction.
    /// </summary>
    public static AdapterSysTray ASysTray(ViewJob viewJob, ViewShortcuts viewShortcuts)
    {
			if (viewJob == null)
				throw RaldalorAssert.ParameterIsNull("ClientFactory.ASysTray", "viewJob");
			if (viewShortcuts == null)
				throw RaldalorAssert.ParameterIsNull("ClientFactory.ASysTray", "viewShortcuts");

      return new AdapterSysTray(viewJob, viewShortcuts);
    }
    public static AdapterNotification ANotification(ViewJob viewJob)
		{
			if (viewJob == null)
				throw RaldalorAssert.ParameterIsNull("ClientFactory.ANotification", "viewJob");
			
			return new AdapterNotification(viewJob);
		}
	}
}
