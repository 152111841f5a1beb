/*
 * Chooses whether exported durations are written as hours, minutes or readable text.
 */
namespace CyroRo.Export
{
  internal enum StxExportedDurationFormatting
  {
    Hours = 0,
    Minutes = 1,
    Readable = 2,
  }
}
