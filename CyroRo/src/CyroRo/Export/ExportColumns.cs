/*
 * Flag values that select which columns an export includes; combine them with bitwise OR.
 */
namespace CyroRo.Export
{
  using System;
  
  [Flags()]
  public enum ExportColumns
  {
    TaskName = 1,
    DurationSummary = 4,
    SessionCount = 8,
    ActivityStart = 16,
    ActivityEnd = 32,
    ActivityDuration = 64,
    ActivityComment = 128,
  }
}
