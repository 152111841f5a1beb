/*
 * Captures a snapshot of the current job and, when one exists, its task's name and path from the
 * logic tier. Initialize must run before the properties are read; without a job it resets both
 * text properties to null.
 */
using System.Windows.Forms;

using Soldetix.Raldalor;
using Soldetix.Raldalor.Framework;
using Soldetix.Raldalor.Framework.Components;
using CyroRo.Server;
#warning reviewed 2010-04-07

namespace CyroRo.App.Views
{
  public sealed class ViewJobSm
  : ViewGeneric
  {
    public DtoJob DtoJob { get; private set; }
    public string TaskName { get; private set; }
    public string TaskPath { get; private set; }

    internal ViewJobSm(ILogicTier logic)
    : base(logic)
    {}

    public void Initialize()
    {
      // A null job means no job is running; TaskName and TaskPath are then cleared as well.
      DtoJob = Logic.GetJob();  // Logic.GetJob() returns null if no job present
      if (DtoJob != null)
      {
        // A task lookup happens only when a job exists.
        DtoTask dtoTask = Logic.GetTaskDto(DtoJob.TaskId);
        TaskName = dtoTask.Name.ValueNative;
        TaskPath = dtoTask.Path;
      }
      else
      {
        TaskName = null;
        TaskPath = null;
      }
    }
  }
}
