/*
 * Runs a dialog that records one timed activity for a chosen task: it creates a new item, creates
 * one copied from an existing item, or edits an existing item. Each static Start entry point
 * builds the form in a work mode, fills it through a load method, and hands it to Execute, which
 * centers it and disposes it afterwards. The start and end pickers and the three duration spinners
 * are kept in step: changing a date or time recomputes the duration, and changing a spinner
 * recomputes the end. A shared flag stops these updates from feeding back into each other. OK is
 * enabled only while CanBeSaved holds; saving then creates or updates by work mode and closes the
 * form.
 */
using System;
using System.Windows.Forms;
using CyroRo;
using CyroRo.App;
using CyroRo.App.Views;
using CyroRo.Server;

using Soldetix.Raldalor;
using Soldetix.Raldalor.Framework;
using Soldetix.Raldalor.Framework.Forms;
using Soldetix.Raldalor.Types;

namespace Maple
{
	public class FrmCreateChangeActivity : Form
	{
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Picks the title, the help topic and whether saving creates or updates; Modify and Review
		/// both update.
		/// </summary>
		private enum WorkMode { Modify, New, Review }

		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.TextBox tbTaskName;
		private System.Windows.Forms.TextBox tbDescription;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.DateTimePicker dtStartDate;
		private System.Windows.Forms.DateTimePicker dtStartTime;
		private System.Windows.Forms.DateTimePicker dtEndDate;
		private System.Windows.Forms.DateTimePicker dtEndTime;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label label6;
		private ErrorProvider activityErrorProvider;
		private Button btnHelp;

		private System.Windows.Forms.Label lab1;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.NumericUpDown tbDurHours;
		private System.Windows.Forms.NumericUpDown tbDurMinutes;
		private System.Windows.Forms.NumericUpDown tbDurSeconds;
		private System.Windows.Forms.Button btnChangeTask;

		private Soldetix.Raldalor.Framework.Components.TextTranslator txtAddRecord;
		private Soldetix.Raldalor.Framework.Components.TextTranslator txtChgRecord;
		private Soldetix.Raldalor.Framework.Components.TextTranslator txtRevRecord;
		
		private WorkMode workMode;
		private ViewGeneric viewGeneric;

		/// <summary>
		/// Null until a task is loaded or chosen; CanBeSaved rejects a null task.
		/// </summary>
		private DtoTask chosenTask;
		/// <summary>
		/// Null in New mode, including duplicates, and the loaded item's id otherwise; CanBeSaved
		/// needs a non-null id unless the mode is New.
		/// </summary>
		private RaldalorInt chosenWorkItem;
		/// <summary>
		/// Set while CalculateEnd or CalculateDuration writes to pickers or spinners, so the
		/// ValueChanged events those writes raise return at once instead of recalculating the other
		/// way.
		/// </summary>
		private bool mbHandlingCalculation;

		private FrmCreateChangeActivity(WorkMode workMode)
		{
			this.workMode = workMode;

			// The form owns this view and disposes it in Dispose.
			this.viewGeneric = ClientFactory.VGeneric();

			this.InitializeComponent();

			FormattingCenter.Adapter.InitializeDateTimePickers(new[] { this.dtStartDate, this.dtEndDate });
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				Disposer.Dispose(ref this.viewGeneric);
				Disposer.Dispose(ref this.components);
			}
			base.Dispose(disposing);
		}

		protected override void OnShown(EventArgs e)
		{
			this.InitialSetFocus();

			base.OnShown(e);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmCreateChangeActivity));
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnChangeTask = new System.Windows.Forms.Button();
			this.tbDurSeconds = new System.Windows.Forms.NumericUpDown();
			this.tbDurMinutes = new System.Windows.Forms.NumericUpDown();
			this.tbDurHours = new System.Windows.Forms.NumericUpDown();
			this.label8 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.lab1 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.tbDescription = new System.Windows.Forms.TextBox();
			this.dtEndTime = new System.Windows.Forms.DateTimePicker();
			this.dtEndDate = new System.Windows.Forms.DateTimePicker();
			this.dtStartTime = new System.Windows.Forms.DateTimePicker();
			this.dtStartDate = new System.Windows.Forms.DateTimePicker();
			this.tbTaskName = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.txtAddRecord = new Soldetix.Raldalor.Framework.Components.TextTranslator(this.components);
			this.txtChgRecord = new Soldetix.Raldalor.Framework.Components.TextTranslator(this.components);
			this.txtRevRecord = new Soldetix.Raldalor.Framework.Components.TextTranslator(this.components);
			this.activityErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.btnHelp = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbDurSeconds)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbDurMinutes)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbDurHours)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.activityErrorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// btnOk
			// 
			resources.ApplyResources(this.btnOk, "btnOk");
			this.btnOk.Name = "btnOk";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.btnChangeTask);
			this.groupBox1.Controls.Add(this.tbDurSeconds);
			this.groupBox1.Controls.Add(this.tbDurMinutes);
			this.groupBox1.Controls.Add(this.tbDurHours);
			this.groupBox1.Controls.Add(this.label8);
			this.groupBox1.Controls.Add(this.label7);
			this.groupBox1.Controls.Add(this.lab1);
			this.groupBox1.Controls.Add(this.label6);
			this.groupBox1.Controls.Add(this.tbDescription);
			this.groupBox1.Controls.Add(this.dtEndTime);
			this.groupBox1.Controls.Add(this.dtEndDate);
			this.groupBox1.Controls.Add(this.dtStartTime);
			this.groupBox1.Controls.Add(this.dtStartDate);
			this.groupBox1.Controls.Add(this.tbTaskName);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// btnChangeTask
			// 
			resources.ApplyResources(this.btnChangeTask, "btnChangeTask");
			this.btnChangeTask.Name = "btnChangeTask";
			this.btnChangeTask.Click += new System.EventHandler(this.btnChangeTask_Click);
			// 
			// tbDurSeconds
			// 
			resources.ApplyResources(this.tbDurSeconds, "tbDurSeconds");
			this.tbDurSeconds.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
			this.tbDurSeconds.Name = "tbDurSeconds";
			this.tbDurSeconds.ValueChanged += new System.EventHandler(this.tbDurSeconds_ValueChanged);
			this.tbDurSeconds.Validated += new System.EventHandler(this.tbDurSeconds_Validated);
			// 
			// tbDurMinutes
			// 
			resources.ApplyResources(this.tbDurMinutes, "tbDurMinutes");
			this.tbDurMinutes.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
			this.tbDurMinutes.Name = "tbDurMinutes";
			this.tbDurMinutes.ValueChanged += new System.EventHandler(this.tbDurMinutes_ValueChanged);
			this.tbDurMinutes.Validated += new System.EventHandler(this.tbDurMinutes_Validated);
			// 
			// tbDurHours
			// 
			resources.ApplyResources(this.tbDurHours, "tbDurHours");
			this.tbDurHours.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
			this.tbDurHours.Name = "tbDurHours";
			this.tbDurHours.ValueChanged += new System.EventHandler(this.tbDurHours_ValueChanged);
			this.tbDurHours.Validated += new System.EventHandler(this.tbDurHours_Validated);
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label8.Name = "label8";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label7.Name = "label7";
			// 
			// lab1
			// 
			resources.ApplyResources(this.lab1, "lab1");
			this.lab1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lab1.Name = "lab1";
			// 
			// label6
			// 
			this.label6.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// tbDescription
			// 
			resources.ApplyResources(this.tbDescription, "tbDescription");
			this.tbDescription.Name = "tbDescription";
			// 
			// dtEndTime
			// 
			this.dtEndTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			resources.ApplyResources(this.dtEndTime, "dtEndTime");
			this.dtEndTime.Name = "dtEndTime";
			this.dtEndTime.ShowUpDown = true;
			this.dtEndTime.ValueChanged += new System.EventHandler(this.dtEndTime_ValueChanged);
			// 
			// dtEndDate
			// 
			resources.ApplyResources(this.dtEndDate, "dtEndDate");
			this.dtEndDate.Name = "dtEndDate";
			this.dtEndDate.ValueChanged += new System.EventHandler(this.dtEndDate_ValueChanged);
			// 
			// dtStartTime
			// 
			this.dtStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			resources.ApplyResources(this.dtStartTime, "dtStartTime");
			this.dtStartTime.Name = "dtStartTime";
			this.dtStartTime.ShowUpDown = true;
			this.dtStartTime.ValueChanged += new System.EventHandler(this.dtStartTime_ValueChanged);
			// 
			// dtStartDate
			// 
			resources.ApplyResources(this.dtStartDate, "dtStartDate");
			this.dtStartDate.Name = "dtStartDate";
			this.dtStartDate.ValueChanged += new System.EventHandler(this.dtStartDate_ValueChanged);
			// 
			// tbTaskName
			// 
			resources.ApplyResources(this.tbTaskName, "tbTaskName");
			this.tbTaskName.Name = "tbTaskName";
			this.tbTaskName.ReadOnly = true;
			this.tbTaskName.TabStop = false;
			// 
			// label5
			// 
			this.label5.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// label4
			// 
			this.label4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// label3
			// 
			this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label2
			// 
			this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// txtAddRecord
			// 
			resources.ApplyResources(this.txtAddRecord, "txtAddRecord");
			// 
			// txtChgRecord
			// 
			resources.ApplyResources(this.txtChgRecord, "txtChgRecord");
			// 
			// txtRevRecord
			// 
			resources.ApplyResources(this.txtRevRecord, "txtRevRecord");
			// 
			// activityErrorProvider
			// 
			this.activityErrorProvider.ContainerControl = this;
			resources.ApplyResources(this.activityErrorProvider, "activityErrorProvider");
			// 
			// btnHelp
			// 
			resources.ApplyResources(this.btnHelp, "btnHelp");
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// FrmCreateChangeActivity
			// 
			this.AcceptButton = this.btnOk;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmCreateChangeActivity";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbDurSeconds)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbDurMinutes)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbDurHours)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.activityErrorProvider)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void btnHelp_Click(object sender, EventArgs e)
		{
			DisplayHelp();
		}

		protected override void OnHelpRequested(HelpEventArgs hevent)
		{
			DisplayHelp();

			// In WinForms a handled request is not passed up to the parent control, so help is
			// shown once.
			hevent.Handled = true;
			base.OnHelpRequested(hevent);
		}

		private void DisplayHelp()
		{
			switch (this.workMode)
			{
			case WorkMode.New:
				HelpCenter.ShowTopic(HelpCenterId.DialogCreateOneActivity);
				break;
			case WorkMode.Modify:
				HelpCenter.ShowTopic(HelpCenterId.DialogModifyOneActivity);
				break;
			case WorkMode.Review:
				// Review mode opens the modify topic, as it edits the recorded item.
				HelpCenter.ShowTopic(HelpCenterId.DialogModifyOneActivity);
				break;
			}
		}
	
		#region Logic as State machine with customization for each work mode
		
		/// <summary>
		/// Opens in New mode with a preselected task; start and end begin at the current time.
		/// </summary>
		internal static void StartAsNew(Form mdiParent, DtoTask refTask)
		{
			var dialogBox = new FrmCreateChangeActivity(WorkMode.New);

			dialogBox.LoadDataNew(refTask, null);
			Execute(dialogBox, mdiParent);
		}

		/// <summary>
		/// No task is preselected, so OK stays disabled until one is chosen with btnChangeTask.
		/// </summary>
		public static void StartAsNew(Form mdiParent, DateTime? initialDateTime)
		{
			var dialogBox = new FrmCreateChangeActivity(WorkMode.New);

			dialogBox.LoadDataNew(null, initialDateTime);
			Execute(dialogBox, mdiParent);
		}

		internal static void StartAsDuplicate(Form mdiParent, RaldalorInt workItemId)
		{
			if (workItemId.IsNull)
			{
				throw RaldalorAssert.RaldalorParameterIsNull("FrmCreateChangeActivity.StartAsDuplicate", "workItemId");
			}

			// Runs in New mode, so saving creates a new item rather than changing the source item.
			var dialogBox = new FrmCreateChangeActivity(WorkMode.New);

			dialogBox.LoadDataDuplicate(workItemId);
			Execute(dialogBox, mdiParent);
		}

		internal static void StartAsReview(Form mdiParent, RaldalorInt refWorkItemId)
		{
			if (refWorkItemId.IsNull)
			{
				throw RaldalorAssert.RaldalorParameterIsNull("FrmCreateChangeActivity.StartAsReview", "refWorkItemId");
			}

			var dialogBox = new FrmCreateChangeActivity(WorkMode.Review);

			dialogBox.LoadDataReview(refWorkItemId);
			Execute(dialogBox, mdiParent);
		}

		internal static void StartAsModify(Form mdiParent, RaldalorInt workItemId)
		{
			var dialogBox = new FrmCreateChangeActivity(WorkMode.Modify);

			dialogBox.LoadDataModify(workItemId);
			Execute(dialogBox, mdiParent);
		}
		
		/// <summary>
		/// Disposes the dialog after CenteredDialog returns, which also releases its viewGeneric.
		/// </summary>
		private static void Execute(Form dialogBox, Form mdiParent)
		{
			DialogBoxCenter.CenteredDialog(dialogBox, mdiParent);
			dialogBox.Dispose();
		}

		private void LoadDataReview(RaldalorInt refWorkItemId)
		{
			var workItem = this.viewGeneric.ExecuteQuery(logic => logic.GetWorkItemDto(refWorkItemId));
			this.LoadRecordExisting(workItem, this.txtRevRecord.ResText);
		}

		private void LoadDataModify(RaldalorInt refWorkItemId)
		{
			var workItem = viewGeneric.ExecuteQuery(logic => logic.GetWorkItemDto(refWorkItemId));
			this.LoadRecordExisting(workItem, this.txtChgRecord.ResText);
		}

		private void LoadDataNew(DtoTask refTask, DateTime? initialDateTime)
		{
			this.Text = this.txtAddRecord.ResText;

			this.chosenWorkItem = RaldalorInt.Null;
			this.chosenTask = refTask;
			this.tbDescription.Text = string.Empty;
			this.SetTaskInfo();
			// A given value keeps only its date and takes the current clock time, so a day picked
			// at midnight opens at the present time of that day.
			var dtInit = initialDateTime.HasValue ? initialDateTime.Value.Date + DateTime.Now.TimeOfDay : RaldalorDate.NowSec.ValueNative;
			
			// Start and end are set equal, so the duration shows zero and OK stays disabled until
			// the user lengthens it.
			SetStart(dtInit);
			SetStop(dtInit);
			// Called directly because assigning unchanged picker values raises no ValueChanged, so
			// the spinners would otherwise not be refreshed.
			CalculateDuration();
		}

		private void LoadDataDuplicate(RaldalorInt workItemId)
		{
			this.Text = this.txtAddRecord.ResText;

			// Uses its own short-lived view, disposed when this block ends, not the form's field.
			using (var viewGeneric = ClientFactory.VGeneric())
			{
				var workItem = viewGeneric.ExecuteQuery(logic => logic.GetWorkItemDto(workItemId));
				
				// Cleared so that saving creates a new item instead of overwriting the source.
				this.chosenWorkItem = RaldalorInt.Null;
				this.chosenTask = viewGeneric.ExecuteQuery(logic => logic.GetTaskDto(workItem.TaskId));
				this.tbDescription.Text = workItem.Description.ValueNative;
				this.SetTaskInfo();
				// Start is set first; the ValueChanged handlers may clamp the end to the new
				// start, and SetStop then writes the copied end.
				SetStart(workItem.Started.ValueNative);
				SetStop(workItem.Finished.ValueNative);
				CalculateDuration();
			}
		}

		private void LoadRecordExisting(DtoWorkItem workItem, string dialogTitle)
		{
			this.Text = dialogTitle;

			// Keeping the id makes SaveWorkItem update this item.
			this.chosenWorkItem = workItem.Id;
			this.chosenTask = viewGeneric.ExecuteQuery(logic => logic.GetTaskDto(workItem.TaskId));
			this.tbDescription.Text = workItem.Description.ValueNative;
			this.SetTaskInfo();
			SetStart(workItem.Started.ValueNative);
			SetStop(workItem.Finished.ValueNative);
			CalculateDuration();
		}

		#endregion Logic as state machine with customization for each work mode

		#region Activity fields

		private void SetTaskInfo()
		{
			this.tbTaskName.Text = null != this.chosenTask ? this.chosenTask.Path : string.Empty;
		}

		#endregion Activity fields

		#region Save WorkItem

		private void btnOk_Click(object sender, EventArgs e)
		{
			SaveWorkItem();
		}

		/// <summary>
		/// OK is enabled only when CanBeSaved holds, so this throw guards that invariant rather
		/// than reporting user input.
		/// </summary>
		private void SaveWorkItem()
		{
			if (!CanBeSaved())
			{
				throw new ApplicationException("FrmCreateChangeActivity.SaveWorkItem :: not ready to save");
			}

			RaldalorDate started, ended;
			// Returning here leaves the dialog open, so the user can correct the description.
			if (!ValidateSave(out started, out ended))
			{
				return;
			}

			switch (this.workMode)
			{
			case WorkMode.New:
				StandardOperations.CreateWorkItem(this.viewGeneric, this.chosenTask.Id, started, ended, this.tbDescription.Text);
				break;
			// Covers Modify and Review, which both update chosenWorkItem.
			default:
				StandardOperations.UpdateWorkItem(this.viewGeneric, this.chosenWorkItem, this.chosenTask.Id, started, ended, this.tbDescription.Text);
				break;
			}
			
			this.Close();
		}

		private bool ValidateSave(out RaldalorDate startedOn, out RaldalorDate finishedOn)
		{
			// Unlike GetStart, this keeps any sub-second part of the time picker.
			startedOn = (this.dtStartDate.Value.Date + this.dtStartTime.Value.TimeOfDay);
			finishedOn = (this.dtEndDate.Value.Date + this.dtEndTime.Value.TimeOfDay);

			// Only the description is checked here; the time range and task were already checked
			// by CanBeSaved.
			return UiValidator.ActivityDescription(this.activityErrorProvider, this.tbDescription);
		}

		#endregion Save WorkItem

		#region Event handlers - duration calculation

		private void btnChangeTask_Click(object sender, EventArgs e)
		{
			using (var dialogBox = new TaskChooser())
			{
				dialogBox.Initialize(null != this.chosenTask ? this.chosenTask.Id : RaldalorInt.Null);
				DialogResult result = dialogBox.ShowDialog(this);
				if (result == DialogResult.OK)
				{
					this.chosenTask = dialogBox.ChosenTask;
					SetTaskInfo();
					// A newly chosen task can make the record savable, so the OK state is
					// recomputed.
					ManageOkButton();
				}
			}
		}

		private void tbDurSeconds_ValueChanged(object sender, EventArgs e)
		{
			CalculateEnd();
		}

		private void tbDurMinutes_ValueChanged(object sender, EventArgs e)
		{
			CalculateEnd();
		}

		private void tbDurHours_ValueChanged(object sender, EventArgs e)
		{
			CalculateEnd();
		}

		/// <summary>
		/// Rewriting the spinner's own text makes typed text reach Value, then the end is
		/// recomputed from it, because ValueChanged may not have fired for the edit.
		/// </summary>
		private void tbDurHours_Validated(object sender, EventArgs e)
		{
			SetSpinnerText(this.tbDurHours, this.tbDurHours.Text);
			CalculateEnd();
		}

		private void tbDurMinutes_Validated(object sender, EventArgs e)
		{
			SetSpinnerText(this.tbDurMinutes, this.tbDurMinutes.Text);
			CalculateEnd();
		}

		private void tbDurSeconds_Validated(object sender, EventArgs e)
		{
			SetSpinnerText(this.tbDurSeconds, this.tbDurSeconds.Text);
			CalculateEnd();
		}

		private void dtStartDate_ValueChanged(object sender, EventArgs e)
		{
			CalculateDuration();
		}

		private void dtEndDate_ValueChanged(object sender, EventArgs e)
		{
			CalculateDuration();
		}

		private void dtStartTime_ValueChanged(object sender, EventArgs e)
		{
			CalculateDuration();
		}

		private void dtEndTime_ValueChanged(object sender, EventArgs e)
		{
			CalculateDuration();
		}

		/// <summary>
		/// Sets end = start + spinner duration; for example, start 09:00:00 with 1 h 30 min 15 s
		/// gives 5415 s and an end of 10:30:15. The picker events this raises reach
		/// CalculateDuration, which returns at once because of the flag.
		/// </summary>
		private void CalculateEnd()
		{
			if (!this.mbHandlingCalculation)
			{
				try
				{
					this.mbHandlingCalculation = true;

					var ts = GetDuration();
					SetStop(GetStart() + ts);

					this.ManageOkButton();
				}
				finally
				{
					this.mbHandlingCalculation = false;
				}
			}
		}

		/// <summary>
		/// Derives the spinners from the pickers and never lets the end precede the start: an end
		/// at or before the start is pulled up to it, giving a zero duration. Days are folded into
		/// hours, so 1 day 2 h 3 min 4 s shows as 26, 3, 4. The spinner writes raise ValueChanged,
		/// and CalculateEnd ignores them while the flag is set.
		/// </summary>
		private void CalculateDuration()
		{
			if (!this.mbHandlingCalculation)
			{
				try
				{
					this.mbHandlingCalculation = true;

					var dtStart = GetStart();
					var dtEnd = GetStop();
					if (dtEnd <= dtStart)
					{
						dtEnd = dtStart;
						SetStop(dtEnd);
					}
					// Truncated to whole seconds, matching the second-level precision of GetStart
					// and GetStop.
					var ts = TimeSpan.FromSeconds((int)(dtEnd - dtStart).TotalSeconds);

					this.ManageOkButton();

					SetSpinnerText(this.tbDurSeconds, ts.Seconds.ToString());
					SetSpinnerText(this.tbDurMinutes, ts.Minutes.ToString());
					SetSpinnerText(this.tbDurHours, (ts.Hours + 24 * ts.Days).ToString());
				}
				finally
				{
					this.mbHandlingCalculation = false;
				}
			}
		}

		/// <summary>
		/// Drops fractions of a second, so 09:00:00.750 reads as 09:00:00.
		/// </summary>
		private DateTime GetStart()
		{
			DateTime dtStart = this.dtStartDate.Value;
			dtStart = dtStart.Date + TimeSpan.FromSeconds((int)this.dtStartTime.Value.TimeOfDay.TotalSeconds);
			return dtStart;
		}

		private DateTime GetStop()
		{
			DateTime dtEnd = this.dtEndDate.Value;
			dtEnd = dtEnd.Date + TimeSpan.FromSeconds((int)this.dtEndTime.Value.TimeOfDay.TotalSeconds);
			return dtEnd;
		}

		/// <summary>
		/// Each spinner is cast to int, so 2 h, 5 min and 10 s give 7510 s.
		/// </summary>
		private TimeSpan GetDuration()
		{
			var ts = TimeSpan.FromSeconds(
					3600 * (int) this.tbDurHours.Value
					+ 60 * (int) this.tbDurMinutes.Value
					+  (int) this.tbDurSeconds.Value
				);
			return ts;
		}

		/// <summary>
		/// Writes a duration spinner's text so that it reaches Value. Mono's NumericUpDown parses
		/// its text into Value only after a change it takes for an edit, and it misses the first
		/// change after it has rewritten its own text unchanged. An empty text first makes the
		/// wanted text such an edit, so the control parses and clamps it into Value at once.
		/// </summary>
		private static void SetSpinnerText(NumericUpDown spinner, string text)
		{
			spinner.Text = string.Empty;
			spinner.Text = text;
		}

		/// <summary>
		/// Both pickers get the full value and each shows its own part; each assignment may raise
		/// ValueChanged and trigger a recalculation.
		/// </summary>
		private void SetStart(DateTime dt)
		{
			this.dtStartDate.Value = dt;
			this.dtStartTime.Value = dt;
		}

		private void SetStop(DateTime dt)
		{
			this.dtEndDate.Value = dt;
			this.dtEndTime.Value = dt;
		}
		
		#endregion Event handlers - duration calculation

		#region CanBeSaved activity
		/// <summary>
		/// Savable only with at least one whole second between start and end, a chosen task, and
		/// either New mode or a loaded item id; a New record with a task but zero duration is not
		/// savable.
		/// </summary>
		private bool CanBeSaved()
		{
			var ts = TimeSpan.FromSeconds((int)(this.GetStop() - this.GetStart()).TotalSeconds);

			return (ts.TotalSeconds >= 1) && (null != this.chosenTask) && (this.chosenWorkItem.IsNotNull || this.workMode == WorkMode.New);
		}

		private void ManageOkButton()
		{
			this.btnOk.Enabled = CanBeSaved();
		}

		private void InitialSetFocus()
		{
			// Without a task, focus stays at its default place, since the task must be chosen
			// first.
			if (null != this.chosenTask)
			{
				this.dtStartDate.Focus();
			}
		}
		#endregion CanBeSaved activity
	}
}
