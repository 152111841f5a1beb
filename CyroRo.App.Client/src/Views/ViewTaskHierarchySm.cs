/*
 * Loads the task tree from the logic tier on the first Initialize call and keeps it. Without
 * change notifications, the tree stays a snapshot of that moment. TaskHierarchy throws until
 * Initialize has run.
 */
#region Using directives

using Soldetix.Raldalor;
using CyroRo.Server;

#endregion

namespace CyroRo.App.Views
{
	public sealed class ViewTaskHierarchySm
		: ViewGeneric
	{
		private TaskTree taskHierarchy;		// null or valid

		internal TaskTree TaskHierarchy
		{
			get
			{
				if (taskHierarchy == null)
				{
					throw RaldalorAssert.VariableIsNull("ViewTaskHierarchy.TaskHierarchy.get", "taskHierarchy");
				}
				return taskHierarchy;
			}
		}

		internal ViewTaskHierarchySm(ILogicTier logic)
			: base(logic)
		{
			taskHierarchy = null;
		}

		internal void Initialize()
		{
			if (taskHierarchy == null)
			{
				taskHierarchy = Logic.GetTaskTree();
			}
		}
	}
}
