/*
 * Static checks for Windows Forms input fields that set or clear an error on an ErrorProvider and
 * return whether the input is acceptable. Text checks first trim the box in place, then apply
 * emptiness and maximum-length rules from MaxTextFieldLength. Numeric checks parse the text and
 * compare it with a minimum or a range. A disabled control always passes, and some invalid values
 * in a disabled control are reset to a default.
 */
namespace CyroRo
{
  using System;
  using CyroRo.App;
  using CyroRo.Server;
  using System.Windows.Forms;
  using System.Resources;
  
  internal class UiValidator
  {
    /// <summary>
    /// The private constructor blocks instantiation, since every member is static.
    /// </summary>
    private UiValidator() {}

    /// <summary>
    /// Writes the trimmed text back only when trimming removed something.
    /// </summary>
    private static string GetTrimmedText(TextBox textBox) {
      string trimmedText = textBox.Text.Trim();
      if (trimmedText != textBox.Text) {
        textBox.Text = trimmedText;
      }
      return trimmedText;
    }

    /// <summary>
    /// Whitespace-only names end up empty after trimming and fail here. Overlong names get a
    /// message formatted with the plural form for the limit.
    /// </summary>
    internal static bool TaskName(ErrorProvider errProvider, TextBox textBox) {
      string trimmedText = GetTrimmedText(textBox);
      if (trimmedText == string.Empty) {
        errProvider.SetError(textBox, UiValidatorResx.ValEmptyTaskName);
        return false;
      }
      if (trimmedText.Length > MaxTextFieldLength.TaskName) {
        errProvider.SetError(textBox,
          FormattingCenter.Str.FormatWithPluralForms(UiValidatorResx.ValLongTaskName, MaxTextFieldLength.TaskName));
        return false;
      }
      // An empty string clears any error shown earlier for this box.
      errProvider.SetError(textBox, string.Empty);
      return true;
    }
  
    /// <summary>
    /// An empty description passes; only its length is limited.
    /// </summary>
    internal static bool ActivityDescription(ErrorProvider errProvider, TextBox textBox) {
      string trimmedText = GetTrimmedText(textBox);
      if (trimmedText.Length > MaxTextFieldLength.WorkItemDescription) {
        errProvider.SetError(textBox,
          FormattingCenter.Str.FormatWithPluralForms(UiValidatorResx.ValLongActivityDescription, MaxTextFieldLength.WorkItemDescription));
        return false;
      }
      errProvider.SetError(textBox, string.Empty);
      return true;
    }
  
    internal static bool TaskDescription(ErrorProvider errProvider, TextBox textBox) {
      string trimmedText = GetTrimmedText(textBox);
      if (trimmedText.Length > MaxTextFieldLength.TaskDescription) {
        errProvider.SetError(textBox,
          FormattingCenter.Str.FormatWithPluralForms(UiValidatorResx.ValLongTaskDescription, MaxTextFieldLength.TaskDescription));
        return false;
      }
      errProvider.SetError(textBox, string.Empty);
      return true;
    }

    /// <summary>
    /// Any non-negative integer passes. The error goes on the label when one is given.
    /// </summary>
    internal static bool SettingRunningTask(ErrorProvider errProvider,
      ComboBox cmbBox, Label controlLabel) {
      return CheckNumericValue(errProvider, cmbBox, 0, controlLabel, UiValidatorResx.ValRunningTask);
    }
  
    /// <summary>
    /// The value starts at -1 so that unparsable text falls below any non-negative minimum. The
    /// error attaches to the label when one is given, otherwise to the combo box. Example with
    /// minimum 2 and text "abc": if enabled, the value stays -1 and the check fails; if disabled,
    /// it passes and the text becomes "0".
    /// </summary>
    private static bool CheckNumericValue(ErrorProvider errProvider, ComboBox cmbBox,
        int minValue, Label controlLabel, string appStringMsg) {
      long value = -1L;
      Control control = controlLabel == null ? (Control)cmbBox : controlLabel;
      // Empty, non-numeric or overflowing text throws, and the exception is swallowed, so the
      // value stays -1.
      try { value = int.Parse(cmbBox.Text); } catch {}
      if (value >= minValue || !cmbBox.Enabled) {
        errProvider.SetError(control, string.Empty);
        // This reset can only happen for a disabled control, because an enabled one reaches this
        // branch only with a value at or above a non-negative minimum.
        if (value < 0L) {
          cmbBox.Text = "0";
        }
        return true;
      }
      errProvider.SetError(control, appStringMsg);
      return false;
    }

    /// <summary>
    /// Same rules as the combo box overload, applied to a text box.
    /// </summary>
    private static bool CheckNumericValue(ErrorProvider errProvider, TextBox txtBox,
        int minValue, Label controlLabel, string appStringMsg) {
      long value = -1L;
      Control control = controlLabel == null ? (Control)txtBox : controlLabel;
      try { value = int.Parse(txtBox.Text); } catch {}
      if (value >= minValue || !txtBox.Enabled) {
        errProvider.SetError(control, string.Empty);
        if (value < 0L) {
          txtBox.Text = "0";
        }
        return true;
      }
      errProvider.SetError(control, appStringMsg);
      return false;
    }

    /// <summary>
    /// Accepts 2 through 24. A negative or unparsable entry leaves the value at 0, which is out of
    /// range. A disabled box passes, and any out-of-range entry in it becomes "8"; for example,
    /// "30" is replaced.
    /// </summary>
    internal static bool SettingDayLength(ErrorProvider errProvider, ComboBox cmbBox) {
      ushort value = 0;
      try { value = ushort.Parse(cmbBox.Text); } catch {}
      if (value >= 2 && value <= 24 || !cmbBox.Enabled) {
        errProvider.SetError(cmbBox, string.Empty);
        if (value < 2 || value > 24) {
          cmbBox.Text = "8";
        }
        return true;
      }
      errProvider.SetError(cmbBox, UiValidatorResx.ValDayLength);
      return false;
    }
  
    /// <summary>
    /// When enabled, a valid entry is rewritten from the parsed integer, so " 07" becomes "7". An
    /// invalid entry shows the allowed minimum and maximum. When disabled, the check always passes
    /// and keeps the parsed value, or falls back to the default.
    /// </summary>
    internal static bool SettingMaxRecentDatabases(ErrorProvider errProvider,
        TextBox tbControl, Label lblControl) {
      bool valueInRange = false;
      int value = 0;
      try {
        value = int.Parse(tbControl.Text);
        valueInRange = value >= SettingsCenter.MinMaxRecentDatabases && value <= SettingsCenter.MaxMaxRecentDatabases;
      } catch {}
      if (tbControl.Enabled) {
        if (valueInRange) {
          tbControl.Text = value.ToString();
          errProvider.SetError(lblControl, string.Empty);
          return true;
        } else {
          errProvider.SetError(lblControl,
              string.Format(UiValidatorResx.ValMaxRecentDatabases,
                SettingsCenter.MinMaxRecentDatabases, SettingsCenter.MaxMaxRecentDatabases));
          return false;
        }
      } else {
        tbControl.Text = valueInRange ? value.ToString() : SettingsCenter.DefaultMaxRecentDatabases.ToString();
        errProvider.SetError(lblControl, string.Empty);
        return true;
      }
    }

    internal static bool SettingShortestAct(ErrorProvider errProvider,
        TextBox textBox, Label controlLabel) {
      return CheckNumericValue(errProvider, textBox, 0, controlLabel, UiValidatorResx.ValShortestAct);
    }
  
    /// <summary>
    /// The reminder settings need at least 5, whereas the shortest-activity setting above accepts
    /// 0.
    /// </summary>
    internal static bool SettingReminderEveryMins(ErrorProvider errProvider,
        TextBox textBox, Label controlLabel) {
      return CheckNumericValue(errProvider, textBox, 5, controlLabel, UiValidatorResx.ValReminderEveryMins);
    }
  
    internal static bool SettingReminderTooLong(ErrorProvider errProvider,
        TextBox textBox, Label controlLabel) {
      return CheckNumericValue(errProvider, textBox, 5, controlLabel, UiValidatorResx.ValReminderTooLong);
    }
  
    /// <summary>
    /// Needs at least 2. With no label given, the error is shown on the combo box itself.
    /// </summary>
    internal static bool ExportHoursToDayConversion(ErrorProvider errProvider,
        ComboBox comboControl) {
      return CheckNumericValue(errProvider, comboControl, 2, (Label)null, UiValidatorResx.ValExportHoursToDayConversion);
    }
  }
  
}
