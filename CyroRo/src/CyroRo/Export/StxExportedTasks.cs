/*
 * Chooses whether an export covers all tasks or only the selected ones.
 */
namespace CyroRo.Export
{
  internal enum StxExportedTasks
  {
    All = 0,
    Selected = 1,
  }
}
