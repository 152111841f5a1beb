/*
 * Pairs a task id with a display name indented three spaces per nesting level, and ToString
 * returns that indented name.
 */
namespace CyroRo.Export
{
  using Soldetix.Raldalor.Types;
  
  public sealed class TaskInTaskList
  {
    private RaldalorInt taskId;
    private string taskName;

    public RaldalorInt TaskId {
      get {
        return taskId;
      }
    }
    
    public TaskInTaskList(RaldalorInt taskId, string taskName, int level) {
      this.taskId = taskId;
      // For example, level 2 prefixes six spaces, while a level of zero or below leaves the name
      // as given.
      this.taskName = level > 0 ? new string(' ', 3 * level) + taskName : taskName;
    }
    
    public override string ToString() {
      return taskName;
    }
  }
  
}
