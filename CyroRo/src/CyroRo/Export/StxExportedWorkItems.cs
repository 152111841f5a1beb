/*
 * Chooses whether work items are exported as one summary or individually.
 */
namespace CyroRo.Export
{
  internal enum StxExportedWorkItems
  {
    Summary = 0,
    Individual = 1,
  }
}
