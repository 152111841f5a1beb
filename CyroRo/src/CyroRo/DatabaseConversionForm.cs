/*
 * Walks the user through converting a database in three steps: analyse a chosen MDB or SDF source,
 * choose an SDF target, then run the conversion while a progress bar shows its progress. One stage
 * value drives the whole form. Each handler does its work and then assigns ConversionStage, whose
 * setter calls SetupControls to enable, disable or clear the controls for that stage. Analysis and
 * conversion run synchronously on the UI thread, so the form forces repaints itself before and
 * during them. Progress events from the converter are subscribed only while a conversion runs, and
 * they are mapped onto the progress bar.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Soldetix.Raldalor;
using Soldetix.Raldalor.IO;
using Soldetix.Raldalor.Framework;
using Soldetix.Raldalor.Framework.Components;
using CyroRo.App;
using CyroRo.Server;

namespace CyroRo {
	public class DatabaseConversionForm: Form {

		/// <summary>
		/// Stage order matters: SetupControls compares stages with &lt; and &gt;=, so new members
		/// must be placed where those comparisons still hold.
		/// </summary>
		private enum EnumStage { NoDatabaseName, Analysing, AnalysedFailed, AnalysedNoConversion, AnalysedConversion, DbTargetNameChosen, ConversionInProgress, Finished };

		/// <summary>
		/// Starts at NoDatabaseName, the enum's default, because the field has no initializer.
		/// </summary>
		private EnumStage conversionStage;

		/// <summary>
		/// Created once per form and reused for every analysis and conversion run.
		/// </summary>
		private DatabaseConverter databaseConverter;

		public DatabaseConversionForm() {
			InitializeComponent();
			databaseConverter = DatabaseConverter.MakeInstance();
			ClearAnalysisResult();
			ClearConversionResult();
			lblDetails.Text = string.Empty;
			lblDatabaseVersionValue.Text = string.Empty;
			lblConversion2.Text = string.Empty;
			// Called directly because the stage already equals NoDatabaseName, so the setter would
			// skip SetupControls and the initial enabled states would never be applied.
			SetupControls();

		} // DatabaseConversionForm

		private void ClearAnalysisResult() {
			SetAnalysisResult(string.Empty, null); // not-determined
		} // clearAnalysisResult

		private void ClearConversionResult() {
			SetConversionResult(String.Empty, null); // not-determined
		} // clearConversionResult

		private void SetAnalysisResult(string text, bool? success) {
			lblResult.Text = text;
			lblResult.ForeColor = GetSuccessFailureColor(success);
		} // setAnalysisResult

		private void SetConversionResult(string text, bool? success) {
			lblConversion.Text = text;
			lblConversion.ForeColor = GetSuccessFailureColor(success);
		} // setConversionResult

		/// <summary>
		/// Maps null to black for a result not yet determined, false to red and true to green.
		/// </summary>
		private Color GetSuccessFailureColor(bool? success) {
			if (success == null) {
				return Color.Black;
			} else if (!((bool)success)) {
				return Color.Red;
			} else {
				return Color.Green;
			} // if
		} // getSuccessFailureColor

		private EnumStage ConversionStage {
			get {
				return conversionStage;
			}
			set {
				// Controls are only reconfigured on an actual change, so setting the same stage
				// twice does nothing.
				if (conversionStage != value) {
					conversionStage = value;
					SetupControls();
				} // if
			} // set ConversionStage
		} // property ConversionStage

		/// <summary>
		/// Derives every control's enabled state and cleared labels from the current stage alone.
		/// </summary>
		private void SetupControls() {
			// step 1
			gbStep01.Enabled = ConversionStage != EnumStage.ConversionInProgress;
			// Only Analysing disables the button itself; during ConversionInProgress the whole
			// gbStep01 group is already disabled.
			btnChooseFile.Enabled = ConversionStage != EnumStage.Analysing;
			// Stages before Analysing reset the analysis labels. Later stages keep what the
			// analysis wrote.
			if (ConversionStage < EnumStage.Analysing) {
				ClearAnalysisResult();
				lblDatabaseVersionValue.Text = string.Empty;
				lblDetails.Text = string.Empty;
			} else if (ConversionStage == EnumStage.Analysing) {
				SetAnalysisResult(this.txtAnalysing.ResText, null);
				lblDatabaseVersionValue.Text = string.Empty;
				lblDetails.Text = string.Empty;
			} // if

			// step 2
			gbStep02.Enabled = ConversionStage >= EnumStage.AnalysedConversion && ConversionStage != EnumStage.ConversionInProgress;
			// Target choice stays open after Finished so another conversion can be run with a new
			// target.
			btnChooseTarget.Enabled = ConversionStage == EnumStage.AnalysedConversion || ConversionStage == EnumStage.DbTargetNameChosen || ConversionStage == EnumStage.Finished;
			// Finished does not enable Convert, so another run needs a target to be chosen again
			// first.
			btnConvert.Enabled = ConversionStage == EnumStage.DbTargetNameChosen;
			// Finished matches neither branch, so the result text that DoConversion writes stays
			// visible.
			if (ConversionStage < EnumStage.ConversionInProgress) {
				ClearConversionResult();
				lblConversion2.Text = string.Empty;
			} else if (ConversionStage == EnumStage.ConversionInProgress) {
				SetConversionResult(this.txtConversion.ResText, null);
			} // if

			// step 3
			if (ConversionStage != EnumStage.ConversionInProgress) {
				lblOperationInProgress.Text = string.Empty;
				pbProgress.Value = 0;
			} // if
			// Step 3 is enabled only while a conversion runs; at other times the reset above
			// leaves it blank and empty.
			gbStep03.Enabled = ConversionStage == EnumStage.ConversionInProgress;

			// close
			btnClose.Enabled = ConversionStage != EnumStage.Analysing && ConversionStage != EnumStage.ConversionInProgress;

		} // setupControls

		private void OpenAndAnalyseSourceDatabase() {
			string fname;

			// Cancelling the dialog leaves the stage, the paths and the earlier results unchanged.
			if (!DialogBoxCenter.StandardDialog(new OpenMdbOrSdfFile(), out fname)) {
				return;
			} else {
				this.tbDbPath.Text = fname;
				// A new source invalidates any earlier target choice.
				this.tbTargetDb.Text = string.Empty;
				ConversionStage = EnumStage.Analysing;

			} // if

			// Repaints the "analysing" state before the blocking analysis call starts.
			this.Update();

			try {
				DatabaseVer dbVer = DatabaseVer.VerNull;
				// The version is returned through ref and may be filled in even when an error
				// comes back.
				IRaldalorErr err = databaseConverter.OpenSourceDatabaseMdbOrSdf(fname, ref dbVer);

				// A typed error code means the file was read but cannot or need not be converted.
				// The version is still shown, and conversion stays disabled.
				if (err != null && err.IsErrorCode<ErrorFactoryId>()) {
					// VersionSame selects the conversion-not-required text and any other typed
					// code selects the no-conversion text. Both show in red.
					SetAnalysisResult(err.GetErrorCode<ErrorFactoryId>() == ErrorFactoryId.VersionSame ? txtConversionNr.ResText : txtNoConversion.ResText, false);
					lblDetails.Text = err.ErrorMessage;
					lblDatabaseVersionValue.Text = dbVer.ToString();
					ConversionStage = EnumStage.AnalysedNoConversion;
				} else if (err != null) {
					SetAnalysisResult(txtError.ResText, false);
					lblDetails.Text = err.ErrorMessage;
					lblDatabaseVersionValue.Text = string.Empty;
					ConversionStage = EnumStage.AnalysedFailed;
				} else {
					SetAnalysisResult(txtConversionOk.ResText, true);
					// txtConversionOk2 is used as a format string, with the detected version as
					// its only argument.
					lblDetails.Text = string.Format(txtConversionOk2.ResText, dbVer);
					lblDatabaseVersionValue.Text = dbVer.ToString();
					ConversionStage = EnumStage.AnalysedConversion;
				} // if

			} catch (Exception ex) {
				// An exception is treated like an untyped error, and its message is shown as the
				// detail.
				SetAnalysisResult(txtError.ResText, false);
				lblDetails.Text = ex.Message;
				lblDatabaseVersionValue.Text = string.Empty;
				ConversionStage = EnumStage.AnalysedFailed;

			} // try catch

		} // openSourceDatabase

		private void btnChooseFile_Click(object sender, EventArgs e) {
			OpenAndAnalyseSourceDatabase();
		} // btnChooseFile_Click

		private void btnConvert_Click(object sender, EventArgs e) {
			DoConversion();
		} // btnConvert_Click

		private void btnChooseTarget_Click(object sender, EventArgs e) {
			string fname;

			// Cancelling keeps the previous target and stage.
			if (!DialogBoxCenter.StandardDialog(new SaveSdfFile(), out fname)) {
				return;
			} // if

			this.tbTargetDb.Text = fname;
			// After Finished this moves the stage back below ConversionInProgress, which clears
			// the last conversion result and enables Convert again.
			ConversionStage = EnumStage.DbTargetNameChosen;
		} // btnChooseTarget_Click

		private void DoConversion() {
			// Sets this first so step 2 and Close are disabled during the synchronous conversion.
			ConversionStage = EnumStage.ConversionInProgress;

			bool success = false;
			string message = string.Empty;
			// Both paths come from the read-only text boxes that the two dialogs filled.
			string srcDb = this.tbDbPath.Text;
			string destDb = this.tbTargetDb.Text;

			try {
				try {
					// Subscribed per conversion and removed in finally, so repeated conversions
					// never add duplicate handlers.
					databaseConverter.ConversionProgress += new System.EventHandler<ConversionProgressEventArgs>(databaseConverter_ConversionProgress);
					IRaldalorErr err = databaseConverter.ConvertDatabase(srcDb, destDb);
					if (err != null) {
						message = err.ErrorMessage;
					} else {
						success = true;
					} // if

				} catch (Exception ex) {
					// The exception is reduced to a message, so the cleanup and the result display
					// run the same way as for a returned error.
					message = ex.Message;

				} // try caths

			} finally {
				databaseConverter.ConversionProgress -= databaseConverter_ConversionProgress;
				// Undoes any Marquee style or custom maximum left by progress events.
				ResetProgressBar();

			} // try finally

			if (success) {
				SetConversionResult(txtConverted.ResText, true);
				lblConversion2.Text = string.Empty;
			} else {
				SetConversionResult(this.txtConvertFailed.ResText, false);
				lblConversion2.Text = message;
				// On failure any partly written target file is removed.
				FileEx.DeleteFileNoExc(destDb);
			} // if

			// Finished is set even on failure, which re-enables choosing a target.
			ConversionStage = EnumStage.Finished;

		} // doConversion

		/// <summary>
		/// Forwards the converter's event to OnConversionProgress, which does the control updates.
		/// </summary>
		private void databaseConverter_ConversionProgress(object sender, ConversionProgressEventArgs args) {
			OnConversionProgress(args);
		} // databaseConverter_ConversionProgress

		private void ResetProgressBar() {
			this.pbProgress.Minimum = 0;
			this.pbProgress.Value = 0;
			this.pbProgress.Maximum = 100;
			this.pbProgress.Style = ProgressBarStyle.Blocks;
		} // resetProgressBar

		private void OnConversionProgress(ConversionProgressEventArgs args) {
			// A null operation name leaves the previous label text in place.
			if (args.OperationName != null) {
				lblOperationInProgress.Text = args.OperationName;
				// Forces a repaint because the UI thread is busy converting and would not paint
				// otherwise.
				lblOperationInProgress.Update();
			} // if

			// Marquee and a new maximum both restart the bar at zero. If both are set, the maximum
			// wins and the style ends as Blocks.
			if (args.Marquee || args.SetMaxPosition) {
				this.pbProgress.Minimum = 0;
				this.pbProgress.Value = 0;

				if (args.Marquee) {
					this.pbProgress.Style = ProgressBarStyle.Marquee;
					this.pbProgress.Maximum = 100;
				} // if

				if (args.SetMaxPosition) {
					this.pbProgress.Style = ProgressBarStyle.Blocks;
					// For example, MaxPosition 40 gives a 0 to 40 bar that is full after 40
					// ForwardPosition events.
					this.pbProgress.Maximum = args.MaxPosition;
				} // if

			} // if

			if (args.ForwardPosition) {
				// Steps by one and relies on the converter not forwarding past MaxPosition, since
				// exceeding Maximum throws.
				this.pbProgress.Value += 1;
			} // if

			// Repaints the bar at once, for the same busy-thread reason as the label.
			this.pbProgress.Update();

		} // onConversionProgess

		private void btnHelp_Click(object sender, EventArgs e) {
			HelpCenter.ShowTopic(HelpCenterId.DatabaseConverter);
		} // btnHelp_Click

		/// <summary>
		/// F1 shows the same topic as the Help button and is marked handled before the base method
		/// raises HelpRequested.
		/// </summary>
		protected override void OnHelpRequested(HelpEventArgs hevent) {
			HelpCenter.ShowTopic(HelpCenterId.DatabaseConverter);
			hevent.Handled = true;
			base.OnHelpRequested(hevent);
		} // OnHelpRequested

		protected override void Dispose(bool disposing) {
			// components holds the TextTranslator instances. The base Form disposes the child
			// controls.
			if (disposing && components != null) {
				components.Dispose();
			} // if
			base.Dispose(disposing);
		} // Dispose

		/// <summary>
		/// Creates the controls and applies their text, size and position from the form's resources
		/// through ApplyResources. Each TextTranslator is registered in components and also gets
		/// its text from resources, which the form reads later through ResText.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DatabaseConversionForm));
			this.gbStep01 = new GroupBox();
			this.lblDatabaseVersionValue = new Label();
			this.lblDatabaseVersion = new Label();
			this.lblDetails = new Label();
			this.lblResult = new Label();
			this.label2 = new Label();
			this.label1 = new Label();
			this.btnChooseFile = new Button();
			this.tbDbPath = new TextBox();
			this.gbStep02 = new GroupBox();
			this.lblConversion2 = new Label();
			this.lblConversion = new Label();
			this.label3 = new Label();
			this.label4 = new Label();
			this.btnConvert = new Button();
			this.btnChooseTarget = new Button();
			this.tbTargetDb = new TextBox();
			this.gbStep03 = new GroupBox();
			this.pbProgress = new ProgressBar();
			this.lblOperationInProgress = new Label();
			this.txtAnalysing = new TextTranslator(this.components);
			this.txtError = new TextTranslator(this.components);
			this.txtConversionOk = new TextTranslator(this.components);
			this.txtConversionOk2 = new TextTranslator(this.components);
			this.txtConversionNr = new TextTranslator(this.components);
			this.txtNoConversion = new TextTranslator(this.components);
			this.txtConversion = new TextTranslator(this.components);
			this.txtConverted = new TextTranslator(this.components);
			this.txtConvertFailed = new TextTranslator(this.components);
			this.btnClose = new Button();
			this.btnHelp = new Button();
			this.gbStep01.SuspendLayout();
			this.gbStep02.SuspendLayout();
			this.gbStep03.SuspendLayout();
			this.SuspendLayout();
			//
			// gbStep01
			//
			resources.ApplyResources(this.gbStep01, "gbStep01");
			this.gbStep01.Controls.Add(this.lblDatabaseVersionValue);
			this.gbStep01.Controls.Add(this.lblDatabaseVersion);
			this.gbStep01.Controls.Add(this.lblDetails);
			this.gbStep01.Controls.Add(this.lblResult);
			this.gbStep01.Controls.Add(this.label2);
			this.gbStep01.Controls.Add(this.label1);
			this.gbStep01.Controls.Add(this.btnChooseFile);
			this.gbStep01.Controls.Add(this.tbDbPath);
			this.gbStep01.FlatStyle = FlatStyle.System;
			this.gbStep01.Name = "gbStep01";
			this.gbStep01.TabStop = false;
			//
			// lblDatabaseVersionValue
			//
			resources.ApplyResources(this.lblDatabaseVersionValue, "lblDatabaseVersionValue");
			this.lblDatabaseVersionValue.FlatStyle = FlatStyle.System;
			this.lblDatabaseVersionValue.Name = "lblDatabaseVersionValue";
			//
			// lblDatabaseVersion
			//
			resources.ApplyResources(this.lblDatabaseVersion, "lblDatabaseVersion");
			this.lblDatabaseVersion.FlatStyle = FlatStyle.System;
			this.lblDatabaseVersion.Name = "lblDatabaseVersion";
			//
			// lblDetails
			//
			resources.ApplyResources(this.lblDetails, "lblDetails");
			this.lblDetails.FlatStyle = FlatStyle.System;
			this.lblDetails.Name = "lblDetails";
			//
			// lblResult
			//
			resources.ApplyResources(this.lblResult, "lblResult");
			this.lblResult.FlatStyle = FlatStyle.System;
			this.lblResult.Name = "lblResult";
			//
			// label2
			//
			resources.ApplyResources(this.label2, "label2");
			this.label2.FlatStyle = FlatStyle.System;
			this.label2.Name = "label2";
			//
			// label1
			//
			resources.ApplyResources(this.label1, "label1");
			this.label1.FlatStyle = FlatStyle.System;
			this.label1.Name = "label1";
			//
			// btnChooseFile
			//
			resources.ApplyResources(this.btnChooseFile, "btnChooseFile");
			this.btnChooseFile.Name = "btnChooseFile";
			this.btnChooseFile.UseVisualStyleBackColor = true;
			this.btnChooseFile.Click += new System.EventHandler(this.btnChooseFile_Click);
			//
			// tbDbPath
			//
			resources.ApplyResources(this.tbDbPath, "tbDbPath");
			this.tbDbPath.Name = "tbDbPath";
			this.tbDbPath.ReadOnly = true;
			this.tbDbPath.TabStop = false;
			//
			// gbStep02
			//
			resources.ApplyResources(this.gbStep02, "gbStep02");
			this.gbStep02.Controls.Add(this.lblConversion2);
			this.gbStep02.Controls.Add(this.lblConversion);
			this.gbStep02.Controls.Add(this.label3);
			this.gbStep02.Controls.Add(this.label4);
			this.gbStep02.Controls.Add(this.btnConvert);
			this.gbStep02.Controls.Add(this.btnChooseTarget);
			this.gbStep02.Controls.Add(this.tbTargetDb);
			this.gbStep02.FlatStyle = FlatStyle.System;
			this.gbStep02.Name = "gbStep02";
			this.gbStep02.TabStop = false;
			//
			// lblConversion2
			//
			resources.ApplyResources(this.lblConversion2, "lblConversion2");
			this.lblConversion2.FlatStyle = FlatStyle.System;
			this.lblConversion2.Name = "lblConversion2";
			//
			// lblConversion
			//
			resources.ApplyResources(this.lblConversion, "lblConversion");
			this.lblConversion.FlatStyle = FlatStyle.System;
			this.lblConversion.Name = "lblConversion";
			//
			// label3
			//
			resources.ApplyResources(this.label3, "label3");
			this.label3.FlatStyle = FlatStyle.System;
			this.label3.Name = "label3";
			//
			// label4
			//
			resources.ApplyResources(this.label4, "label4");
			this.label4.FlatStyle = FlatStyle.System;
			this.label4.Name = "label4";
			//
			// btnConvert
			//
			resources.ApplyResources(this.btnConvert, "btnConvert");
			this.btnConvert.Name = "btnConvert";
			this.btnConvert.UseVisualStyleBackColor = true;
			this.btnConvert.Click += new System.EventHandler(this.btnConvert_Click);
			//
			// btnChooseTarget
			//
			resources.ApplyResources(this.btnChooseTarget, "btnChooseTarget");
			this.btnChooseTarget.Name = "btnChooseTarget";
			this.btnChooseTarget.UseVisualStyleBackColor = true;
			this.btnChooseTarget.Click += new System.EventHandler(this.btnChooseTarget_Click);
			//
			// tbTargetDb
			//
			resources.ApplyResources(this.tbTargetDb, "tbTargetDb");
			this.tbTargetDb.Name = "tbTargetDb";
			this.tbTargetDb.ReadOnly = true;
			this.tbTargetDb.TabStop = false;
			//
			// gbStep03
			//
			resources.ApplyResources(this.gbStep03, "gbStep03");
			this.gbStep03.Controls.Add(this.pbProgress);
			this.gbStep03.Controls.Add(this.lblOperationInProgress);
			this.gbStep03.FlatStyle = FlatStyle.System;
			this.gbStep03.Name = "gbStep03";
			this.gbStep03.TabStop = false;
			//
			// pbProgress
			//
			resources.ApplyResources(this.pbProgress, "pbProgress");
			this.pbProgress.Name = "pbProgress";
			this.pbProgress.Style = ProgressBarStyle.Continuous;
			//
			// lblOperationInProgress
			//
			resources.ApplyResources(this.lblOperationInProgress, "lblOperationInProgress");
			this.lblOperationInProgress.FlatStyle = FlatStyle.System;
			this.lblOperationInProgress.Name = "lblOperationInProgress";
			//
			// text translators
			//
			resources.ApplyResources(this.txtAnalysing, "txtAnalysing");
			resources.ApplyResources(this.txtError, "txtError");
			resources.ApplyResources(this.txtConversionOk, "txtConversionOk");
			resources.ApplyResources(this.txtConversionOk2, "txtConversionOk2");
			resources.ApplyResources(this.txtConversionNr, "txtConversionNr");
			resources.ApplyResources(this.txtNoConversion, "txtNoConversion");
			resources.ApplyResources(this.txtConversion, "txtConversion");
			resources.ApplyResources(this.txtConverted, "txtConverted");
			resources.ApplyResources(this.txtConvertFailed, "txtConvertFailed");
			//
			// btnClose
			//
			resources.ApplyResources(this.btnClose, "btnClose");
			this.btnClose.DialogResult = DialogResult.Cancel;
			this.btnClose.Name = "btnClose";
			this.btnClose.UseVisualStyleBackColor = true;
			//
			// btnHelp
			//
			resources.ApplyResources(this.btnHelp, "btnHelp");
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.UseVisualStyleBackColor = true;
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			//
			// DatabaseConversionForm
			//
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnClose;
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.gbStep03);
			this.Controls.Add(this.gbStep02);
			this.Controls.Add(this.gbStep01);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DatabaseConversionForm";
			this.ShowInTaskbar = false;
			this.gbStep01.ResumeLayout(false);
			this.gbStep01.PerformLayout();
			this.gbStep02.ResumeLayout(false);
			this.gbStep02.PerformLayout();
			this.gbStep03.ResumeLayout(false);
			this.ResumeLayout(false);

		} // InitializeComponent

		private System.ComponentModel.IContainer components;
		private GroupBox gbStep01;
		private Button btnChooseFile;
		private TextBox tbDbPath;
		/// <summary>
		/// The TextTranslator fields supply the localized result texts and format strings that the
		/// stage handlers write into the labels.
		/// </summary>
		private TextTranslator txtAnalysing;
		private TextTranslator txtError;
		private Label label2;
		private Label label1;
		private Label lblDetails;
		private Label lblResult;
		private TextTranslator txtConversionOk;
		private TextTranslator txtConversionOk2;
		private TextTranslator txtConversionNr;
		private TextTranslator txtNoConversion;
		private GroupBox gbStep02;
		private Button btnConvert;
		private Button btnChooseTarget;
		private TextBox tbTargetDb;
		private Label lblConversion2;
		private Label lblConversion;
		private Label label3;
		private Label label4;
		private TextTranslator txtConversion;
		private GroupBox gbStep03;
		private Label lblOperationInProgress;
		private ProgressBar pbProgress;
		private TextTranslator txtConverted;
		private TextTranslator txtConvertFailed;
		private Button btnClose;
		private Button btnHelp;
		private Label lblDatabaseVersionValue;
		private Label lblDatabaseVersion;

	} // DatabaseConversionForm
} // CyroRo
