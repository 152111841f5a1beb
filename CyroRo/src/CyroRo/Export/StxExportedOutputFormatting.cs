/*
 * Chooses whether exported values are separated by commas or by semicolons.
 */
namespace CyroRo.Export
{
  internal enum StxExportedOutputFormatting
  {
    separatorComma = 0,
    separatorSemicolon = 1,
  }
}
