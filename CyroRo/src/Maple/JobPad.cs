namespace Maple
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>The job controller pad window.</summary>
	public class JobPad : System.Windows.Forms.Form
	{
		// Microsoft's Windows Form Designer elements
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolStripButton mTbbButton;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox comboTask;
		private System.Windows.Forms.Button btnHelp;
		private System.Windows.Forms.GroupBox groupBoxTop;
		private System.Windows.Forms.GroupBox groupBoxBottom;
		private System.Windows.Forms.Button btnStart;
		private System.Windows.Forms.Button btnStop;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label lblActiveSince;
		private System.Windows.Forms.Label lblActiveFor;
		private System.Windows.Forms.Timer timer;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lblTask;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button btnStopEdit;
		private System.Windows.Forms.ErrorProvider jobErrorProvider;
		private System.Windows.Forms.Button btnStartNew;
		private System.Windows.Forms.TextBox tbDescription;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox tbDescriptionNew;
		private System.Windows.Forms.Label label7;
		private Soldetix.Raldalor.Framework.Components.TextTranslator txtNotStarted;
		private Soldetix.Raldalor.Framework.Components.TextTranslator txtNoTask;

		/// <summary>Windows Forms Designer generated code.</summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Maple.JobPad));
			this.comboTask = new System.Windows.Forms.ComboBox();
			this.btnStart = new System.Windows.Forms.Button();
			this.btnStop = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBoxTop = new System.Windows.Forms.GroupBox();
			this.btnStopEdit = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.label6 = new System.Windows.Forms.Label();
			this.tbDescription = new System.Windows.Forms.TextBox();
			this.lblActiveFor = new System.Windows.Forms.Label();
			this.lblActiveSince = new System.Windows.Forms.Label();
			this.lblTask = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.txtNoTask = new Soldetix.Raldalor.Framework.Components.TextTranslator(this.components);
			this.txtNotStarted = new Soldetix.Raldalor.Framework.Components.TextTranslator(this.components);
			this.btnHelp = new System.Windows.Forms.Button();
			this.groupBoxBottom = new System.Windows.Forms.GroupBox();
			this.btnStartNew = new System.Windows.Forms.Button();
			this.label7 = new System.Windows.Forms.Label();
			this.tbDescriptionNew = new System.Windows.Forms.TextBox();
			this.timer = new System.Windows.Forms.Timer(this.components);
			this.jobErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.groupBoxTop.SuspendLayout();
			this.groupBoxBottom.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.jobErrorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// comboTask
			// 
			this.comboTask.AccessibleDescription = null;
			this.comboTask.AccessibleName = null;
			resources.ApplyResources(this.comboTask, "comboTask");
			this.comboTask.BackgroundImage = null;
			this.comboTask.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.jobErrorProvider.SetError(this.comboTask, resources.GetString("comboTask.Error"));
			this.comboTask.Font = null;
			this.jobErrorProvider.SetIconAlignment(this.comboTask, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("comboTask.IconAlignment"))));
			this.jobErrorProvider.SetIconPadding(this.comboTask, ((int)(resources.GetObject("comboTask.IconPadding"))));
			this.comboTask.Name = "comboTask";
			this.comboTask.Sorted = true;
			this.comboTask.Enter += new System.EventHandler(this.comboTask_Enter);
			// 
			// btnStart
			// 
			this.btnStart.AccessibleDescription = null;
			this.btnStart.AccessibleName = null;
			resources.ApplyResources(this.btnStart, "btnStart");
			this.btnStart.BackgroundImage = null;
			this.jobErrorProvider.SetError(this.btnStart, resources.GetString("btnStart.Error"));
			this.btnStart.Font = null;
			this.jobErrorProvider.SetIconAlignment(this.btnStart, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnStart.IconAlignment"))));
			this.jobErrorProvider.SetIconPadding(this.btnStart, ((int)(resources.GetObject("btnStart.IconPadding"))));
			this.btnStart.Name = "btnStart";
			this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
			// 
			// btnStop
			// 
			this.btnStop.AccessibleDescription = null;
			this.btnStop.AccessibleName = null;
			resources.ApplyResources(this.btnStop, "btnStop");
			this.btnStop.BackgroundImage = null;
			this.jobErrorProvider.SetError(this.btnStop, resources.GetString("btnStop.Error"));
			this.btnStop.Font = null;
			this.jobErrorProvider.SetIconAlignment(this.btnStop, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnStop.IconAlignment"))));
			this.jobErrorProvider.SetIconPadding(this.btnStop, ((int)(resources.GetObject("btnStop.IconPadding"))));
			this.btnStop.Name = "btnStop";
			this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
			// 
			// label1
			// 
			this.label1.AccessibleDescription = null;
			this.label1.AccessibleName = null;
			resources.ApplyResources(this.label1, "label1");
			this.jobErrorProvider.SetError(this.label1, resources.GetString("label1.Error"));
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label1.Font = null;
			this.jobErrorProvider.SetIconAlignment(this.label1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label1.IconAlignment"))));
			this.jobErrorProvider.SetIconPadding(this.label1, ((int)(resources.GetObject("label1.IconPadding"))));
			this.label1.Name = "label1";
			// 
			// groupBoxTop
			// 
			this.groupBoxTop.AccessibleDescription = null;
			this.groupBoxTop.AccessibleName = null;
			resources.ApplyResources(this.groupBoxTop, "groupBoxTop");
			this.groupBoxTop.BackgroundImage = null;
			this.groupBoxTop.Controls.Add(this.btnStopEdit);
			this.groupBoxTop.Controls.Add(this.btnCancel);
			this.groupBoxTop.Controls.Add(this.label6);
			this.groupBoxTop.Controls.Add(this.tbDescription);
			this.groupBoxTop.Controls.Add(this.lblActiveFor);
			this.groupBoxTop.Controls.Add(this.lblActiveSince);
			this.groupBoxTop.Controls.Add(this.lblTask);
			this.groupBoxTop.Controls.Add(this.label5);
			this.groupBoxTop.Controls.Add(this.label4);
			this.groupBoxTop.Controls.Add(this.label3);
			this.groupBoxTop.Controls.Add(this.btnStop);
			this.groupBoxTop.Controls.Add(this.btnStart);
			this.jobErrorProvider.SetError(this.groupBoxTop, resources.GetString("groupBoxTop.Error"));
			this.groupBoxTop.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBoxTop.Font = null;
			this.jobErrorProvider.SetIconAlignment(this.groupBoxTop, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("groupBoxTop.IconAlignment"))));
			this.jobErrorProvider.SetIconPadding(this.groupBoxTop, ((int)(resources.GetObject("groupBoxTop.IconPadding"))));
			this.groupBoxTop.Name = "groupBoxTop";
			this.groupBoxTop.TabStop = false;
			// 
			// btnStopEdit
			// 
			this.btnStopEdit.AccessibleDescription = null;
			this.btnStopEdit.AccessibleName = null;
			resources.ApplyResources(this.btnStopEdit, "btnStopEdit");
			this.btnStopEdit.BackgroundImage = null;
			this.jobErrorProvider.SetError(this.btnStopEdit, resources.GetString("btnStopEdit.Error"));
			this.btnStopEdit.Font = null;
			this.jobErrorProvider.SetIconAlignment(this.btnStopEdit, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnStopEdit.IconAlignment"))));
			this.jobErrorProvider.SetIconPadding(this.btnStopEdit, ((int)(resources.GetObject("btnStopEdit.IconPadding"))));
			this.btnStopEdit.Name = "btnStopEdit";
			this.btnStopEdit.Click += new System.EventHandler(this.btnStopEdit_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.AccessibleDescription = null;
			this.btnCancel.AccessibleName = null;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.BackgroundImage = null;
			this.jobErrorProvider.SetError(this.btnCancel, resources.GetString("btnCancel.Error"));
			this.btnCancel.Font = null;
			this.jobErrorProvider.SetIconAlignment(this.btnCancel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnCancel.IconAlignment"))));
			this.jobErrorProvider.SetIconPadding(this.btnCancel, ((int)(resources.GetObject("btnCancel.IconPadding"))));
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// label6
			// 
			this.label6.AccessibleDescription = null;
			this.label6.AccessibleName = null;
			resources.ApplyResources(this.label6, "label6");
			this.jobErrorProvider.SetError(this.label6, resources.GetString("label6.Error"));
			this.label6.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label6.Font = null;
			this.jobErrorProvider.SetIconAlignment(this.label6, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label6.IconAlignment"))));
			this.jobErrorProvider.SetIconPadding(this.label6, ((int)(resources.GetObject("label6.IconPadding"))));
			this.label6.Name = "label6";
			// 
			// tbDescription
			// 
			this.tbDescription.AccessibleDescription = null;
			this.tbDescription.AccessibleName = null;
			resources.ApplyResources(this.tbDescription, "tbDescription");
			this.tbDescription.BackgroundImage = null;
			this.jobErrorProvider.SetError(this.tbDescription, resources.GetString("tbDescription.Error"));
			this.tbDescription.Font = null;
			this.jobErrorProvider.SetIconAlignment(this.tbDescription, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("tbDescription.IconAlignment"))));
			this.jobErrorProvider.SetIconPadding(this.tbDescription, ((int)(resources.GetObject("tbDescription.IconPadding"))));
			this.tbDescription.Name = "tbDescription";
			this.tbDescription.Enter += new System.EventHandler(this.tbDescription_Enter);
			// 
			// lblActiveFor
			// 
			this.lblActiveFor.AccessibleDescription = null;
			this.lblActiveFor.AccessibleName = null;
			resources.ApplyResources(this.lblActiveFor, "lblActiveFor");
			this.jobErrorProvider.SetError(this.lblActiveFor, resources.GetString("lblActiveFor.Error"));
			this.lblActiveFor.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.jobErrorProvider.SetIconAlignment(this.lblActiveFor, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblActiveFor.IconAlignment"))));
			this.jobErrorProvider.SetIconPadding(this.lblActiveFor, ((int)(resources.GetObject("lblActiveFor.IconPadding"))));
			this.lblActiveFor.Name = "lblActiveFor";
			// 
			// lblActiveSince
			// 
			this.lblActiveSince.AccessibleDescription = null;
			this.lblActiveSince.AccessibleName = null;
			resources.ApplyResources(this.lblActiveSince, "lblActiveSince");
			this.jobErrorProvider.SetError(this.lblActiveSince, resources.GetString("lblActiveSince.Error"));
			this.lblActiveSince.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.jobErrorProvider.SetIconAlignment(this.lblActiveSince, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblActiveSince.IconAlignment"))));
			this.jobErrorProvider.SetIconPadding(this.lblActiveSince, ((int)(resources.GetObject("lblActiveSince.IconPadding"))));
			this.lblActiveSince.Name = "lblActiveSince";
			// 
			// lblTask
			// 
			this.lblTask.AccessibleDescription = null;
			this.lblTask.AccessibleName = null;
			resources.ApplyResources(this.lblTask, "lblTask");
			this.jobErrorProvider.SetError(this.lblTask, resources.GetString("lblTask.Error"));
			this.lblTask.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.jobErrorProvider.SetIconAlignment(this.lblTask, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblTask.IconAlignment"))));
			this.jobErrorProvider.SetIconPadding(this.lblTask, ((int)(resources.GetObject("lblTask.IconPadding"))));
			this.lblTask.Name = "lblTask";
			// 
			// label5
			// 
			this.label5.AccessibleDescription = null;
			this.label5.AccessibleName = null;
			resources.ApplyResources(this.label5, "label5");
			this.jobErrorProvider.SetError(this.label5, resources.GetString("label5.Error"));
			this.label5.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label5.Font = null;
			this.jobErrorProvider.SetIconAlignment(this.label5, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label5.IconAlignment"))));
			this.jobErrorProvider.SetIconPadding(this.label5, ((int)(resources.GetObject("label5.IconPadding"))));
			this.label5.Name = "label5";
			// 
			// label4
			// 
			this.label4.AccessibleDescription = null;
			this.label4.AccessibleName = null;
			resources.ApplyResources(this.label4, "label4");
			this.jobErrorProvider.SetError(this.label4, resources.GetString("label4.Error"));
			this.label4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label4.Font = null;
			this.jobErrorProvider.SetIconAlignment(this.label4, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label4.IconAlignment"))));
			this.jobErrorProvider.SetIconPadding(this.label4, ((int)(resources.GetObject("label4.IconPadding"))));
			this.label4.Name = "label4";
			// 
			// label3
			// 
			this.label3.AccessibleDescription = null;
			this.label3.AccessibleName = null;
			resources.ApplyResources(this.label3, "label3");
			this.jobErrorProvider.SetError(this.label3, resources.GetString("label3.Error"));
			this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label3.Font = null;
			this.jobErrorProvider.SetIconAlignment(this.label3, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label3.IconAlignment"))));
			this.jobErrorProvider.SetIconPadding(this.label3, ((int)(resources.GetObject("label3.IconPadding"))));
			this.label3.Name = "label3";
			// 
			// txtNoTask
			// 
			resources.ApplyResources(this.txtNoTask, "txtNoTask");
			// 
			// txtNotStarted
			// 
			resources.ApplyResources(this.txtNotStarted, "txtNotStarted");
			// 
			// btnHelp
			// 
			this.btnHelp.AccessibleDescription = null;
			this.btnHelp.AccessibleName = null;
			resources.ApplyResources(this.btnHelp, "btnHelp");
			this.btnHelp.BackgroundImage = null;
			this.jobErrorProvider.SetError(this.btnHelp, resources.GetString("btnHelp.Error"));
			this.btnHelp.Font = null;
			this.jobErrorProvider.SetIconAlignment(this.btnHelp, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnHelp.IconAlignment"))));
			this.jobErrorProvider.SetIconPadding(this.btnHelp, ((int)(resources.GetObject("btnHelp.IconPadding"))));
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// groupBoxBottom
			// 
			this.groupBoxBottom.AccessibleDescription = null;
			this.groupBoxBottom.AccessibleName = null;
			resources.ApplyResources(this.groupBoxBottom, "groupBoxBottom");
			this.groupBoxBottom.BackgroundImage = null;
			this.groupBoxBottom.Controls.Add(this.comboTask);
			this.groupBoxBottom.Controls.Add(this.label1);
			this.groupBoxBottom.Controls.Add(this.btnStartNew);
			this.groupBoxBottom.Controls.Add(this.label7);
			this.groupBoxBottom.Controls.Add(this.tbDescriptionNew);
			this.groupBoxBottom.Controls.Add(this.btnHelp);
			this.jobErrorProvider.SetError(this.groupBoxBottom, resources.GetString("groupBoxBottom.Error"));
			this.groupBoxBottom.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBoxBottom.Font = null;
			this.jobErrorProvider.SetIconAlignment(this.groupBoxBottom, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("groupBoxBottom.IconAlignment"))));
			this.jobErrorProvider.SetIconPadding(this.groupBoxBottom, ((int)(resources.GetObject("groupBoxBottom.IconPadding"))));
			this.groupBoxBottom.Name = "groupBoxBottom";
			this.groupBoxBottom.TabStop = false;
			// 
			// btnStartNew
			// 
			this.btnStartNew.AccessibleDescription = null;
			this.btnStartNew.AccessibleName = null;
			resources.ApplyResources(this.btnStartNew, "btnStartNew");
			this.btnStartNew.BackgroundImage = null;
			this.jobErrorProvider.SetError(this.btnStartNew, resources.GetString("btnStartNew.Error"));
			this.btnStartNew.Font = null;
			this.jobErrorProvider.SetIconAlignment(this.btnStartNew, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnStartNew.IconAlignment"))));
			this.jobErrorProvider.SetIconPadding(this.btnStartNew, ((int)(resources.GetObject("btnStartNew.IconPadding"))));
			this.btnStartNew.Name = "btnStartNew";
			this.btnStartNew.Click += new System.EventHandler(this.btnStartNew_Click);
			// 
			// label7
			// 
			this.label7.AccessibleDescription = null;
			this.label7.AccessibleName = null;
			resources.ApplyResources(this.label7, "label7");
			this.jobErrorProvider.SetError(this.label7, resources.GetString("label7.Error"));
			this.label7.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label7.Font = null;
			this.jobErrorProvider.SetIconAlignment(this.label7, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label7.IconAlignment"))));
			this.jobErrorProvider.SetIconPadding(this.label7, ((int)(resources.GetObject("label7.IconPadding"))));
			this.label7.Name = "label7";
			// 
			// tbDescriptionNew
			// 
			this.tbDescriptionNew.AccessibleDescription = null;
			this.tbDescriptionNew.AccessibleName = null;
			resources.ApplyResources(this.tbDescriptionNew, "tbDescriptionNew");
			this.tbDescriptionNew.BackgroundImage = null;
			this.jobErrorProvider.SetError(this.tbDescriptionNew, resources.GetString("tbDescriptionNew.Error"));
			this.tbDescriptionNew.Font = null;
			this.jobErrorProvider.SetIconAlignment(this.tbDescriptionNew, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("tbDescriptionNew.IconAlignment"))));
			this.jobErrorProvider.SetIconPadding(this.tbDescriptionNew, ((int)(resources.GetObject("tbDescriptionNew.IconPadding"))));
			this.tbDescriptionNew.Name = "tbDescriptionNew";
			this.tbDescriptionNew.Enter += new System.EventHandler(this.tbDescriptionNew_Enter);
			// 
			// timer
			// 
			this.timer.Interval = 950;
			this.timer.Tick += new System.EventHandler(this.timer_Tick);
			// 
			// jobErrorProvider
			// 
			this.jobErrorProvider.ContainerControl = this;
			resources.ApplyResources(this.jobErrorProvider, "jobErrorProvider");
			// 
			// JobPad
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.BackgroundImage = null;
			this.Controls.Add(this.groupBoxBottom);
			this.Controls.Add(this.groupBoxTop);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "JobPad";
			this.ShowInTaskbar = false;
			this.groupBoxTop.ResumeLayout(false);
			this.groupBoxTop.PerformLayout();
			this.groupBoxBottom.ResumeLayout(false);
			this.groupBoxBottom.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.jobErrorProvider)).EndInit();
			this.ResumeLayout(false);
		}

		#region Job pad singleton

		/// <summary>Regular (MDI child) window mode? Or the tool window mode.</summary>
		private bool mbRegularWindow;
		/// <summary>The singleton window itself (also indicates window existence).</summary>
		private static JobPad SelfPtr;

		/// <summary>Constructs the job controller window.</summary>
		public JobPad()
		{
			// Read once. A later change of this setting is applied only by Reopen, which rebuilds
			// the window.
			mbRegularWindow = CyroRo.App.CoreCtx.Settings.WindowJobPadRegular;
			CyroRo.App.EventProvider.Settings.LanguageCultureForDates2 +=
				SettingsStat_DateTimeFormatterChanged;
			//
			// Necessary for Microsoft Visual C# Designer support.
			InitializeComponent();
			//
			// Apply the proper window border and behaviour mode.
			if (mbRegularWindow)
			{
				// Set explicitly in both branches so the border does not depend on what the
				// designer stored.
				this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
				this.MinimizeBox = true;
				this.MaximizeBox = false;
			}
			else
			{
				this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
				this.MinimizeBox = false;
				this.MaximizeBox = false;
			}
		}
		/// <summary>Performs all the necessary cleanup before the UI element dies.</summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Stop the timer.
				if (timer != null)
				{
					// Stops ticks before the controls they update are disposed.
					timer.Enabled = false;
				}
				// Unsubscribe from settings events.
				CyroRo.App.EventProvider.Settings.TaskControllerWindowStyle -=
					SettingsStat_JobPadRegularChanged;
				CyroRo.App.EventProvider.Settings.LanguageCultureForDates2 -=
					SettingsStat_DateTimeFormatterChanged;
				// Unsubscribe the event sinks.
				if (adapterShortcuts != null)
				{
					// Unsubscribed before the adapter and views are disposed, so no handler runs
					// on a dying window.
					adapterShortcuts.SelectionChanged -= adapterShortcuts_SelectionChanged;
				}
				if (viewJob != null)
				{
					viewJob.JobChanged -= viewJob_JobChanged;
					viewJob.TaskChanged -= viewJob_TaskChanged;
				}
				//
				Soldetix.Raldalor.Disposer.Dispose(ref viewJob);
				Soldetix.Raldalor.Disposer.Dispose(ref adapterShortcuts);
				Soldetix.Raldalor.Disposer.Dispose(ref viewShortcuts);
				Soldetix.Raldalor.Disposer.Dispose(ref components);
			}
			//
			// Singleton indication.
			SelfPtr = null;
			//
			base.Dispose(disposing);
		}

		/// <summary>Creates the singleton job controller window
		/// and sets it up, unless it already exists.</summary>
		private static void CreateJobPad(System.Windows.Forms.Form mdi,
			System.Windows.Forms.ToolStripButton tbb)
		{
			// Only the first call builds and sets up the window. Later calls reuse it and ignore
			// their arguments.
			if (SelfPtr == null)
			{
				SelfPtr = new JobPad();
				SelfPtr.SetupJobPadWindow(mdi, tbb);
			}
		}
		/// <summary>Performs actual setup tasks for this window (views, events...).
		/// This cannot be in constructor since we we need to operate on complete object.</summary>
		private void SetupJobPadWindow(System.Windows.Forms.Form mdi,
			System.Windows.Forms.ToolStripButton tbb)
		{
			// Remember the owner button.
			mTbbButton = tbb;
			// The window has not been shown yet, so this starts the button unchecked.
			// OnVisibleChanged keeps it in sync afterwards.
			mTbbButton.Checked = this.Visible;
			//
			// Set the location depending on the mode and stored locations.
			Point CalculatedLocation;
			if (mbRegularWindow)
			{
				// If at least once create the window has been opened as regular window,
				// the proper position has been stored. Use it since it's correct for
				// this SDI window peculiarity too.
				if (CyroRo.App.CoreCtx.Settings.WinCfgJobPad.ValidCore &&
					CyroRo.App.CoreCtx.Settings.WinCfgJobPad.LastViewRegular)
				{
					// A stored location is reused only if it was saved in the same mode. MDI child
					// coordinates are relative to the parent's client area, while tool window
					// coordinates are screen coordinates.
					this.Location = CyroRo.App.CoreCtx.Settings.WinCfgJobPad.Location;
				}
				else
				{
					// Centred within the MDI client area. For example, a client 800 wide and a pad
					// 300 wide give X = 250.
					this.Location = new Point(
						(mdi.ClientSize.Width - this.Width) / 2,
						(mdi.ClientSize.Height - this.Height) / 2);
				}
				//
				this.MdiParent = mdi;
			}
			else
			{
				// Tool window floats above the whole desktop.
				if (CyroRo.App.CoreCtx.Settings.WinCfgJobPad.ValidCore &&
					!CyroRo.App.CoreCtx.Settings.WinCfgJobPad.LastViewRegular)
				{
					this.Location = CyroRo.App.CoreCtx.Settings.WinCfgJobPad.Location;
				}
				else
				{
					// Screen coordinates: the parent's screen position plus half the size
					// difference. For example, a parent at X 100 that is 1000 wide and a pad 300
					// wide give X = 100 + 350 = 450.
					CalculatedLocation = mdi.Location;
					CalculatedLocation.Offset(
						(mdi.Bounds.Width - this.Width) / 2,
						(mdi.Bounds.Height - this.Height) / 2);
					this.Location = CalculatedLocation;
				}
				// Keep above the owner.
				this.Owner = mdi;
			}
			//
			// Create the ADO layer views.
			viewJob = CyroRo.App.ClientFactory.VJob();
			viewShortcuts = CyroRo.App.ClientFactory.VShortcuts();
			// Initialize handling of the two events used to change the details.
			viewJob.JobChanged += viewJob_JobChanged;
			// Both handlers are attached before Initialize, so details raised during the initial
			// load reach this window.
			viewJob.TaskChanged += viewJob_TaskChanged;
			// Force the load of the job view and the data loading.
			viewJob.Initialize();
			//
			// Construct the ADO shortcuts combo adapter.
			adapterShortcuts =
				CyroRo.App.ClientFactory.AShortcutsCombo(viewShortcuts, comboTask);
			// Intialize handling of the event raised when combo selection changes.
			adapterShortcuts.SelectionChanged += adapterShortcuts_SelectionChanged;
			// Fetch data, both from task adapter and shortcuts adapter.
			adapterShortcuts.InitializeView();
			//
			// Settings subscriptions.
			CyroRo.App.EventProvider.Settings.TaskControllerWindowStyle +=
				SettingsStat_JobPadRegularChanged;
			//
			// The active task info is set up when the window is shown.
			bActiveTaskNeedsRefreshOnShow = true;
		}

		/// <summary>Helper that hides or shows the job controller window.</summary>
		private void ShowHidePrv(System.Windows.Forms.Form mdiForm,
			System.Windows.Forms.ToolStripButton tbb)
		{
			// If opening, let's make sure that the window is visible.
			if (!this.Visible &&
				this.WindowState == System.Windows.Forms.FormWindowState.Minimized)
			{
				// A minimized hidden window is restored first, so that showing it actually makes
				// it visible.
				this.WindowState = System.Windows.Forms.FormWindowState.Normal;
			}
			// Show or hide.
			if (!this.Visible || (mbRegularWindow && mdiForm.ActiveMdiChild != this))
			{
				// Also taken when the pad is visible but another MDI child is active. In that case
				// the click brings the pad forward instead of hiding it.
				this.Visible = true;
				this.BringToFront();
			}
			else
			{
				this.Visible = false;
			}
		}
		/// <summary>Toggles the job controller window.</summary>
		public static void ShowHide(System.Windows.Forms.Form mdiForm,
			System.Windows.Forms.ToolStripButton tbb)
		{
			CreateJobPad(mdiForm, tbb);
			//
			SelfPtr.ShowHidePrv(mdiForm, tbb);
		}
		/// <summary>Returns the indication of job controler window visibility.</summary>
		public static bool IsVisible
		{
			get { return SelfPtr != null && SelfPtr.Visible; }
		}

		/// <summary>Closes this job controller window.</summary>
		private void CloseJobPad()
		{
			try
			{
				// Close raises FormClosing with CloseReason.UserClosing, just as the title-bar
				// close does. This flag is the only thing that lets OnFormClosing let the close
				// through instead of hiding.
				forcedClosing = true;
				this.Close();
				// A closed tool window raises no VisibleChanged, so the button is released here.
				mTbbButton.Checked = false;
			}
			finally
			{
				// Reset even if Close throws, so later user closes still only hide the window.
				forcedClosing = false;
			}
		}
		/// <summary>Exterior call to close the job controller window.</summary>
		public static void CloseWnd()
		{
			if (SelfPtr != null)
			{
				SelfPtr.CloseJobPad();
			}
		}

		/// <summary>Property indicates does the window need to save something because
		/// it is not yet open - if it is so, it surely has nothing to save.</summary>
		public static bool IsOpenForSave
		{
			// The button's checked state mirrors visibility, so this is true only while the pad is
			// shown.
			get { return SelfPtr != null && SelfPtr.mTbbButton != null &&
				SelfPtr.mTbbButton.Checked; }
		}

		/// <summary>This is invoked when the window goes visible or invisible.</summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			// Put the delayed job into operation.
			if (this.Visible && bActiveTaskNeedsRefreshOnShow)
			{
				// Applies job changes that arrived while the window was hidden, see DataChanged.
				SetupActiveTask();
			}
			//
			AdjustTimer();
			//
			if (mTbbButton != null)
			{
				mTbbButton.Checked = this.Visible;
			}
			//
			base.OnVisibleChanged(e);
		}
		/// <summary>Occurs before the window is closed.</summary>
		protected override void OnFormClosing(System.Windows.Forms.FormClosingEventArgs e)
		{
			// When closing, remember all settings.
			RememberSettings();
			// If the user closes the window, let's just hide it. Only if the
			// form is being closed for program exit or workspace clearance,
			// let's really close the window.
			if (e.CloseReason == CloseReason.UserClosing && !forcedClosing)
			{
				// The user's close only hides the window. SelfPtr, the views and the subscriptions
				// stay alive for the next toggle.
				this.Hide();
				e.Cancel = true;
			}
			//
			base.OnFormClosing(e);
		}

		/// <summary>The settings indicate that the window regular/tool mode changed.</summary>
		private void SettingsStat_JobPadRegularChanged()
		{
			// The mode is fixed at construction. Nothing is done unless the setting really differs
			// from the mode this instance was built with.
			if (SelfPtr == null || mbRegularWindow == CyroRo.App.CoreCtx.Settings.WindowJobPadRegular)
			{
				return;
			}
			//
			Reopen();
		}
		/// <summary>Reopens the client window, obviously due to the changed window style.</summary>
		private void Reopen()
		{
			// Copied before closing, because the fresh instance created below takes the same
			// toolbar button as its owner.
			System.Windows.Forms.ToolStripButton mTbbButton = this.mTbbButton;
			if (this.Visible)
			{
				// Closing disposes this instance and clears SelfPtr. ShowHide then builds a new
				// window whose constructor reads the new mode, and places it by that mode's rules.
				CloseWnd();
				ShowHide(Soldetix.Raldalor.Framework.FrameworkCtx.AppForm, mTbbButton);
			}
			else
			{
				// A hidden window is closed without reopening, so the next toggle creates it in
				// the new mode.
				CloseWnd();
			}
		}

		#endregion
		#region Help

		/// <summary>Help button pressed.</summary>
		private void btnHelp_Click(object sender, System.EventArgs e)
		{
			CyroRo.App.HelpCenter.ShowTopic(CyroRo.App.HelpCenterId.DialogJobPadActivity);
		}
		/// <summary>User pressed CTRL+F1, shows the window related contextual help.</summary>
		protected override void OnHelpRequested(HelpEventArgs hevent)
		{
			CyroRo.App.HelpCenter.ShowTopic(CyroRo.App.HelpCenterId.DialogJobPadActivity);
			// Marked handled so the default help processing does not also run.
			hevent.Handled = true;
			//
			base.OnHelpRequested(hevent);
		}
		#endregion
		#region Details handling

		/// <summary>The task has changed by some other application part.</summary>
		private void viewJob_TaskChanged(string taskName, string taskPath)
		{
			// Remember the new details.
			dataTaskName = taskName;
			dataTaskPath = taskPath;
			// Make it valid.
			DataChanged();
		}
		/// <summary>The job has changed by some other application part.</summary>
		private void viewJob_JobChanged(CyroRo.Server.DtoJob job, string taskName, string taskPath)
		{
			// Remember the new details.
			dataJob = job;
			dataTaskName = taskName;
			dataTaskPath = taskPath;
			// Make it valid.
			DataChanged();
		}
		/// <summary>Refreshes the visible details about the job.</summary>
		private void DataChanged()
		{
			// Only if visible load data now. If it's invisible, let's wait
			// until showed again (will load then).
			if (this.Visible)
			{
				SetupActiveTask();
			}
			else
			{
				// While hidden, only a flag is set. The refresh runs on the next show.
				bActiveTaskNeedsRefreshOnShow = true;
			}
		}

		/// <summary>Refreshes what is shown in the window for the active task info.</summary>
		private void SetupActiveTask()
		{
			AdjustTimer();
			SetupActiveTaskInfo();
		}
		/// <summary>Starts or stops the timer that refreshes the active task duration.</summary>
		private void AdjustTimer()
		{
			// The timer runs only while it has something to update: the window is visible and the
			// job is running.
			timer.Enabled = this.Visible && dataJob != null && CyroRo.Server.DtoJobCex.IsRunning(dataJob);
		}
		/// <summary>
		/// Prints all info about the active task to the output controls.
		/// </summary>
		private void SetupActiveTaskInfo()
		{
			if (dataJob != null)
			{
				// Print the name.
				lblTask.Text = dataTaskPath;
				// Print values.
				tbDescription.Text = dataJob.Description.ValueNative;
				// The description is editable only before the job runs. Start sends this text, see
				// btnStart_Click.
				tbDescription.Enabled = !CyroRo.Server.DtoJobCex.IsRunning(dataJob);
				// Print dates.
				if (CyroRo.Server.DtoJobCex.IsRunning(dataJob))
				{
					lblActiveSince.Text = dataJob.Started.ValueNative.ToString(
						CyroRo.App.FormattingCenter.Date.FormatProvider());
					PrintActiveFor();
				}
				else
				{
					lblActiveSince.Text = txtNotStarted.ResText;
					lblActiveFor.Text = txtNotStarted.ResText;
				}
				// Print the state.
				btnStart.Enabled = !CyroRo.Server.DtoJobCex.IsRunning(dataJob);
				// Stop, stop-and-review and cancel are available only while the job runs. Start is
				// available only while it does not, so exactly one side is enabled.
				btnStopEdit.Enabled = btnStop.Enabled = btnCancel.Enabled =
					CyroRo.Server.DtoJobCex.IsRunning(dataJob);
			}
			else
			{
				lblTask.Text = txtNoTask.ResText;
				tbDescription.Text = string.Empty;
				lblActiveSince.Text = string.Empty;
				lblActiveFor.Text = string.Empty;
				tbDescription.Enabled = false;
				btnStart.Enabled = btnStop.Enabled = btnStopEdit.Enabled =
					btnCancel.Enabled = false;
			}
			//
			bActiveTaskNeedsRefreshOnShow = false;
			// Setup the accept button.
			SetAcceptButton(0);
		}
		/// <summary>Prints the active job duration.</summary>
		private void PrintActiveFor()
		{
			if (CyroRo.Server.DtoJobCex.IsRunning(dataJob))
			{
				// Elapsed time since the start. For example, started 09:00:00 and now 10:30:15
				// gives a span of 1:30:15.
				lblActiveFor.Text = CyroRo.App.FormattingCenter.Duration.FormatJobPad(
					Soldetix.Raldalor.Types.RaldalorDate.Now.ValueNative - dataJob.Started.ValueNative);
			}
		}

		/// <summary>Handles the timreout on the timer that refreshes the duration.</summary>
		private void timer_Tick(object sender, System.EventArgs e)
		{
			// The interval is 950 ms, just under a second, so the displayed duration is refreshed
			// at least once per second.
			if (this.Visible)
			{
				PrintActiveFor();
			}
		}

		/// <summary>Reformats all datetime values already displayed, due to the change in formatting.</summary>
		private void ReformatDateTimes()
		{
			if (CyroRo.Server.DtoJobCex.IsRunning(dataJob))
			{
				lblActiveSince.Text = dataJob.Started.ValueNative.ToString(
					CyroRo.App.FormattingCenter.Date.FormatProvider());
			}
			else
			{
				lblActiveSince.Text = txtNotStarted.ResText;
			}
		}
		/// <summary>The language of the UI changed ant the datetime formatter changed.</summary>
		private void SettingsStat_DateTimeFormatterChanged()
		{
			ReformatDateTimes();
		}

		#endregion
		#region Shortcuts combo

		/// <summary>The combo selection was changed.</summary>
		private void adapterShortcuts_SelectionChanged(object sender,
			CyroRo.App.Adapters.AdapterShortcutsCombo.SelectionChangedEventArgs args)
		{
			ShortcutComboSelectionChanged(args.HasSelection, args.Commited);
		}
		/// <summary>Refreshes the controls when the combo selection changes.</summary>
		private void ShortcutComboSelectionChanged(bool hasSelection, bool commited)
		{
			// The description is cleared on every selection change, including uncommitted ones.
			tbDescriptionNew.Text = string.Empty;
			// The surrounded controls apply to the commited items only.
			if (commited)
			{
				// Start New and its description follow only committed selections. An uncommitted
				// browse leaves their state as it was.
				btnStartNew.Enabled = hasSelection;
				tbDescriptionNew.Enabled = hasSelection;
				// Change the accept button.
				SetAcceptButton(0);
			}
		}

		#endregion
		#region Command-like buttons

		/// <summary>The "Start" the active job was clicked. If it exists and is not running, start it.</summary>
		private void btnStart_Click(object sender, System.EventArgs e)
		{
			// The job starts only if the description passes validation. Otherwise the error
			// provider marks the text box.
			if (CyroRo.UiValidator.ActivityDescription(jobErrorProvider, tbDescription))
			{
				CyroRo.App.StandardOperations.StartTaskPresent(viewJob, tbDescription.Text);
			}
		}
		/// <summary>The "Start New" button was clicked. Starts the selected new activity.</summary>
		private void btnStartNew_Click(object sender, System.EventArgs e)
		{
			if (CyroRo.UiValidator.ActivityDescription(jobErrorProvider, tbDescriptionNew))
			{
				// The description is validated first, as for Start.
				CyroRoe.FormFactory.StartTask_JobPad(MdiParent, viewJob, adapterShortcuts, tbDescriptionNew.Text);
			}
		}
		/// <summary>The "Stop" the active job button was clicked. Does this if it make sense.</summary>
		private void btnStop_Click(object sender, System.EventArgs e)
		{
			CyroRoe.FormFactory.StopPresentJob(MdiParent, viewJob);
		}
		/// <summary>The job pad window "Cancel" the active job button was clicked.</summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			CyroRo.App.StandardOperations.CancelJob(viewJob);
		}
		/// <summary>Starts the stop-and-review part of process
		/// for the task pad window of this type (not MDI).</summary>
		private void btnStopEdit_Click(object sender, System.EventArgs e)
		{
			CyroRoe.FormFactory.StopAndReviewTask(MdiParent, viewJob);
		}

		/// <summary>Refreshes the accept button according to the state
		/// of the buttons at the given page (0 = autodetect).</summary>
		private void SetAcceptButton(int section)
		{
			// Autodetect allows activating the same buttons as pressing Tab
			// (according to the focus to decide).
			if (section == 0)
			{
				// Section 0 resolves by focus. If neither group has focus, it stays 0 and no
				// accept button is set.
				if (groupBoxTop.ContainsFocus)
				{
					section = 1;
				}
				else if (groupBoxBottom.ContainsFocus)
				{
					section = 2;
				}
			}
			//
			// Group 1: static job controls.
			if (section == 1)
			{
				// Start takes precedence over Stop. With a job present only one of them is
				// enabled.
				if (btnStart.Enabled)
				{
					this.AcceptButton = btnStart;
					return;
				}
				else if (btnStop.Enabled)
				{
					this.AcceptButton = btnStop;
					return;
				}
			}
			// Group 2: start new job controls.
			else if (section == 2)
			{
				if (btnStartNew.Enabled)
				{
					this.AcceptButton = btnStartNew;
					return;
				}
			}
			// Neither - no accept button.
			this.AcceptButton = null;
		}
		/// <summary>The shortcuts combo gets the focus.</summary>
		private void comboTask_Enter(object sender, System.EventArgs e)
		{
			SetAcceptButton(2);
		}
		/// <summary>The new activity description edit box gets the focus.</summary>
		private void tbDescriptionNew_Enter(object sender, System.EventArgs e)
		{
			SetAcceptButton(2);
		}
		/// <summary>The active job description edit box gets the focus.</summary>
		private void tbDescription_Enter(object sender, System.EventArgs e)
		{
			SetAcceptButton(1);
		}

		#endregion

		/// <summary>Remembers the current configuration of the UI.</summary>
		private void RememberSettings()
		{
			// Nothing is stored while hidden, so the last visible configuration is kept.
			if (this.Visible)
			{
				CyroRo.App.CoreCtx.Settings.WinCfgJobPad.State = this.WindowState;
				// Records the mode of the stored location. SetupJobPadWindow reuses the location
				// only in the same mode.
				CyroRo.App.CoreCtx.Settings.WinCfgJobPad.LastViewRegular = mbRegularWindow;
				// Only remember the location if not minimized or maximized.
				if (this.WindowState == System.Windows.Forms.FormWindowState.Normal)
				{
					CyroRo.App.CoreCtx.Settings.WinCfgJobPad.Location = this.Location;
				}
				// Remember the validity.
				CyroRo.App.CoreCtx.Settings.WinCfgJobPad.ValidCore = true;
				CyroRo.App.CoreCtx.Settings.WinCfgJobPad.ValidData = true;
			}
		}

		#region Data members

		/// <summary>The task controller view data.</summary>
		private CyroRo.App.Views.ViewJob viewJob = null;
		/// <summary>The shortcuts view data.</summary>
		private CyroRo.App.Views.ViewShortcuts viewShortcuts = null;
		/// <summary>The shortcut combo box adapter.</summary>
		private CyroRo.App.Adapters.AdapterShortcutsCombo adapterShortcuts = null;

		/// <summary>Is a view request for showing needed because of the data
		/// update performed while the window was invisible?</summary>
		private bool bActiveTaskNeedsRefreshOnShow;
		/// <summary>The active job.</summary>
		private CyroRo.Server.DtoJob dataJob = null;
		/// <summary>The name of the active task.</summary>
		private string dataTaskName = null;
		/// <summary>The path name of the active task.</summary>
		private string dataTaskPath = null;

		/// <summary>The window is about to close, but because of the context that either
		/// the application is going to end, or this particular document is being closed,
		/// we do not want to Hide it, but to Close it properly (Dispose, setting the
		/// singleton pointer to null).</summary>
		private bool forcedClosing = false;

		#endregion
	}
}
