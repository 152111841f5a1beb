/*
 * Holds the formatting state reached through CoreCtx.Formatting: a date culture built lazily from
 * settings, and a plural-aware string formatter picked by runtime language. The nested static
 * classes Date, Str, Adapter and Duration are entry points that read that single instance. The
 * culture is cached. A LanguageCultureForDates1 event resets it, and the next EnsureCulture call
 * rebuilds it. Duration turns a TimeSpan into hours:minutes with optional seconds, or into days of
 * a configurable length.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;

using Soldetix.Raldalor;
using Soldetix.Raldalor.Framework;

namespace CyroRo.App
  {
  public sealed class FormattingCenter
    {
    #region DateTime settings

    string dateTimeCultureStr;
    bool dateTimeCultureExists;
    CultureInfo dateTimeCulture;

    /// <summary>
    /// Stores the culture name and clears the cache. The CultureInfo itself is built on the next
    /// EnsureCulture call.
    /// </summary>
    void ResetDateTimeCulture(string dateTimeCultureStr)
      {
      this.dateTimeCultureStr = dateTimeCultureStr;
      dateTimeCultureExists = false;
      dateTimeCulture = null;
      }
    
    void ChangeLanguageCultureForDates()
      {
      ResetDateTimeCulture(CoreCtx.Settings.DateTimeFormatter);
      }

    /// <summary>
    /// Marks the cache valid before building. A name rejected by StringCex.IsStringRegular, or one
    /// CultureInfo throws on, leaves dateTimeCulture null. It is not retried until the next reset,
    /// and callers treat null as "use defaults".
    /// </summary>
    void EnsureCulture()
      {
      if(dateTimeCultureExists)
        return;

      dateTimeCulture = null;
      dateTimeCultureExists = true;

      try
        {
        if(StringCex.IsStringRegular(dateTimeCultureStr))
          dateTimeCulture = new CultureInfo(dateTimeCultureStr);
        }
      catch
        {
        dateTimeCulture = null;
        }
      }
    
    /// <summary>
    /// Falls back to the invariant culture's first day, Sunday, when no culture could be built.
    /// </summary>
    DayOfWeek GetFirstDayOfWeek()
      {
      EnsureCulture();
      if(dateTimeCulture == null)
        return CultureInfo.InvariantCulture.DateTimeFormat.FirstDayOfWeek;
      return dateTimeCulture.DateTimeFormat.FirstDayOfWeek;
      }

    #endregion DateTime settings
    
    #region Plural forms

    StringFormatter pluralFormatter;
    
    /// <summary>
    /// Runs once, from the constructor. Any language other than pl, en or de gets null, leaving
    /// pluralFormatter without a PostProcess.
    /// </summary>
    IStringFormatter GetLanguageProcessorForCurrentLc()
      {
      switch(CoreCtx.Language.RuntimeLc)
        {
      case "pl": return new LanguageProcessorPl();
      case "en": return new LanguageProcessorEn();
      case "de": return new LanguageProcessorDe();
      }

      return null;
      }

    /// <summary>
    /// Index 0 is used for exactly 1, index 1 for values ending in 2 to 4 except 12 to 14, and
    /// index 2 otherwise. For 22, v=2 and 22%100-2=20 gives index 1. For 12, 12-2=10 gives index 2.
    /// For 0, v=0 gives index 2.
    /// </summary>
    sealed class LanguageProcessorPl : LanguageProcessor
      {
      protected override int ValueToWordIndex(long value)
        {
        if(value == 1)
          return 0;
        int v = (int)(value % 10);
        if(v >= 2 && v <= 4 && (value % 100 - v != 10))
          return 1;
        return 2;
        }
      }

    /// <summary>
    /// Index 0 only for exactly 1. Every other value, including 0, takes index 1. German below uses
    /// the same rule.
    /// </summary>
    class LanguageProcessorEn : LanguageProcessor
      {
      protected override int ValueToWordIndex(long value)
        {
        if(value == 1)
          return 0;
        return 1;
        }
      }

    class LanguageProcessorDe : LanguageProcessor
      {
      protected override int ValueToWordIndex(long value)
        {
        if(value == 1)
          return 0;
        return 1;
        }
      }

    abstract class LanguageProcessor : IStringFormatter
      {
      // [3/foo/foos/fooss]
      static readonly Regex regexPattern = new Regex(@"\[(\d+)/([^\]]+)\]", RegexOptions.Compiled);

      protected abstract int ValueToWordIndex(long value);

      #region IStringFormatter implementation
      
      /// <summary>
      /// Each pass replaces every copy of the matched text, then rescans from the start until no
      /// pattern is left. The parameter's ToString is parsed as a long and made absolute, so a
      /// non-integer parameter throws. With Polish, "[0/dzień/dni/dni]" and 5 gives index 2, which
      /// is "dni". If the index passes the list, the last word is used: "[0/hour]" with 3 gives
      /// "hour".
      /// </summary>
      public string Format(string formatter, params object[] parameters)
        {
        Match match = regexPattern.Match(formatter);
        while(match.Success)
          {
          int paramIdx = int.Parse(match.Groups[1].Value);

          if(paramIdx < 0 || paramIdx >= parameters.Length)
            throw new IndexOutOfRangeException("FormattingCenter.LanguageProcessor.Formater :: reference to non existing parameter");

          long value = Math.Abs(long.Parse(parameters[paramIdx].ToString()));
          int wordIdx = ValueToWordIndex(value);

          string[] words = match.Groups[2].Value.Split('/');
          string @final = (wordIdx < words.Length) ? words[wordIdx] : (words[words.Length - 1]);

          formatter = formatter.Replace(match.Groups[0].Value, @final);

          match = regexPattern.Match(formatter);
          }

        return formatter;
        }
      
      #endregion
      }
    
    #endregion Plural forms

    /// <summary>
    /// Reads CoreCtx.Settings and CoreCtx.Language, so both must exist before this runs.
    /// </summary>
    internal FormattingCenter()
      {
      #region DateTime setting
      ResetDateTimeCulture(CoreCtx.Settings.DateTimeFormatter);
      EventProvider.Settings.LanguageCultureForDates1 += ChangeLanguageCultureForDates;
      #endregion
      #region Plural formater
      pluralFormatter = new StringFormatter();
      pluralFormatter.PostProcess = GetLanguageProcessorForCurrentLc();
      #endregion
      }
    
    #region Brief access

    public static class Date
      {
      /// <summary>
      /// Returns null when no culture could be built. A null provider makes .NET formatting methods
      /// use the current culture.
      /// </summary>
      public static IFormatProvider FormatProvider()
        {
        CoreCtx.Formatting.EnsureCulture();
        if (CoreCtx.Formatting.dateTimeCulture == null)
          return null;
        return CoreCtx.Formatting.dateTimeCulture.DateTimeFormat;
        }
      
      /// <summary>
      /// Steps back to the most recent configured first day, keeping the time of day. Days are
      /// numbered from Sunday as 0. With Monday first, a Wednesday gives 3-1=2 and goes back 2
      /// days. A Sunday gives 0-1=-1 and goes back 7-1=6 days.
      /// </summary>
      public static DateTime FirstDayOfWeek(DateTime date)
        {
        DayOfWeek actual = date.DayOfWeek;
        DayOfWeek fd = CoreCtx.Formatting.GetFirstDayOfWeek();
        int delta = actual - fd;
        if (delta == 0)
          return date;
        if (delta <= 0)
          return date.AddDays(-(7 + delta));
        return date.AddDays(-delta);
        }
      }

    public static class Str
      {
      public static string FormatWithPluralForms(string formatter, params object[] parameters)
        {
        return CoreCtx.Formatting.pluralFormatter.Format(formatter, parameters);
        }
      }
    
    public static class Adapter
      {
      /// <summary>
      /// Without a culture, each picker uses its Short format. With one, it uses that culture's
      /// ShortDatePattern as a custom format.
      /// </summary>
      public static void InitializeDateTimePickers(params DateTimePicker[] dtps)
        {
        CoreCtx.Formatting.EnsureCulture();

        foreach(DateTimePicker dtp in dtps)
          if(CoreCtx.Formatting.dateTimeCulture == null)
            dtp.Format = DateTimePickerFormat.Short;
          else
            {
            dtp.Format = DateTimePickerFormat.Custom;
            dtp.CustomFormat = CoreCtx.Formatting.dateTimeCulture.DateTimeFormat.ShortDatePattern;
            }
        }
      }
    
    public static class Duration
      {
      #region Public (easy formatting methods)
      
      public static string FormatWithSecs(TimeSpan ts)
        {
        return FormatHHMMSS(ts, true);
        }
      
      public static string FormatForWorkItemsStatusBar(TimeSpan ts)
        {
        return FormatHHMMSS(ts, CoreCtx.Settings.FmtActivityStatusSeconds);
        }
      
      public static string FormatForActivity(TimeSpan ts)
        {
        return FormatHHMMSS(ts, CoreCtx.Settings.FmtActivitySeconds);
        }

      static string FormatHHMMSS(TimeSpan ts, bool secs)
        {
        // Whole days are folded into hours, so 1 day 2 h 5 min gives "26:05", or "26:05:00" with
        // seconds.
        return string.Format(secs ? "{0:00}:{1:00}:{2:00}" : "{0:00}:{1:00}", 24 * ts.Days + ts.Hours, ts.Minutes, ts.Seconds);
        }
      
      public static string FormatForStatistics(TimeSpan ts)
        {
        if(CoreCtx.Settings.FmtStatisticsDays)
          return FormatDays(ts, CoreCtx.Settings.FmtStatisticsDayLength, CoreCtx.Settings.FmtStatisticsSeconds);

        return FormatHHMMSS(ts, CoreCtx.Settings.FmtStatisticsSeconds);
        }
      
      /// <summary>
      /// Unit text comes from FormattingCenterResx templates, passed through the plural formatter
      /// with the count. Zero units are skipped, except seconds for a span under one minute, so a
      /// zero span still prints seconds. A trailing space remains when seconds are left out.
      /// </summary>
      public static string FormatJobPad(TimeSpan ts)
        {
        StringBuilder sb = new StringBuilder(200);
        
        int hours = 24 * ts.Days + ts.Hours;
        
        if(hours > 0)
          { sb.Append(FormattingCenter.Str.FormatWithPluralForms(FormattingCenterResx.Hour, hours)); sb.Append(" "); }
        if(ts.Minutes > 0)
          { sb.Append(FormattingCenter.Str.FormatWithPluralForms(FormattingCenterResx.Minute, ts.Minutes)); sb.Append(" "); }
        if(ts.Seconds > 0 || (hours == 0 && ts.Minutes == 0))
          sb.Append(FormattingCenter.Str.FormatWithPluralForms(FormattingCenterResx.Second, ts.Seconds));

        return sb.ToString();
        }
      #endregion
      
      #region Internals

      /// <summary>
      /// dayLength is hours per day and must be nonzero. With 20 hours and dayLength 8, days=2 and
      /// hours=4, giving the day text plus "04:MM". Below one day-length it falls back to plain
      /// hours:minutes.
      /// </summary>
      static string FormatDays(TimeSpan ts, ushort dayLength, bool fSeconds)
        {
        int hours = 24 * ts.Days + ts.Hours;
        int days = hours / dayLength;

        hours -= days * dayLength;

        if(days > 0)
          {
          string s1 = FormattingCenter.Str.FormatWithPluralForms(FormattingCenterResx.Day, days);
          if(fSeconds)
            return string.Format("{0} {1:00}:{2:00}:{3:00}", s1, hours, ts.Minutes, ts.Seconds);
          return string.Format("{0} {1:00}:{2:00}", s1, hours, ts.Minutes);
          }
        return FormatHHMMSS(ts, fSeconds);
        }
      #endregion
      }
    #endregion Brief access
    }
  }
