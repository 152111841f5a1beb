/*
 * Names the date range an export covers; Custom is the zero default.
 */
namespace CyroRo.Export
{
  internal enum ExportPeriod
  {
    Custom = 0,
    AllData,
    ThisYear,
    ThisMonth,
    ThisWeek,
    Today,
    LastYear,
    LastMonth,
    LastWeek,
    Yesterday,
  }
}
