/*
 * Starts an export by showing a wizard, built on fresh settings, over the caller's form.
 */
namespace CyroRo.Export
{
    using System.Windows.Forms;

    using CyroRo;
    using CyroRo.Export;
    using Soldetix.Raldalor;

    public static class ExportController
    {
        static public void DoExport(Form form)
        {
            ExportSettings exportSettings = new ExportSettings();
            using (ExportWizard exportWizard = new ExportWizard(exportSettings)) {
                // ShowDialog is modal, so DoExport returns only after the wizard closes.
                exportWizard.ShowDialog(form);
            }
        }
    }
}
