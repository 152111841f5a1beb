/*
 * Shows a two-page export dialog that reads the user's export choices into an ExportSettings
 * object, saves them to the application settings and runs the export to a file the user picks. The
 * general page and the task-selection page are two panels in one form. They are switched by
 * toggling visibility, and each page fills its controls from the settings only on its first
 * display. The predefined-period combo box and the two date pickers keep each other in step
 * through handlers guarded by one shared flag. Checked task IDs live in a private array that is
 * copied into the settings only when Finish runs with Selected chosen, after the hours field has
 * been validated.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CyroRo.App;
using Soldetix.Raldalor;
using Soldetix.Raldalor.Framework;
using Soldetix.Raldalor.Framework.Forms;
using CyroRo.Server;
using CyroRo.App.Views;
using Soldetix.Raldalor.Collections;
using Soldetix.Raldalor.Types;

namespace CyroRo.Export
{
    /// <summary>
    /// Holds the caller's ExportSettings by reference, so the values gathered on Finish are written
    /// into that same object and not into a copy.
    /// </summary>
    public class ExportWizard : DialogBox
	{
        /// <summary>
        /// Pairs an ExportPeriod code with its display text. ToString returns the text, and that
        /// text is what the combo box shows for each item.
        /// </summary>
        private class PredefinedPeriod
        {
            private ExportPeriod code;
            private string name;

            public ExportPeriod Code { get { return code; } }

            public string Name { get { return name; } }

            internal PredefinedPeriod(ExportPeriod code, string name)
            {
                this.code = code;
                this.name = name;
            }

            public override string ToString()
            {
                return name;
            }
        }

        private System.Windows.Forms.Button btnFinish;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.Panel panelPage1;
        private System.Windows.Forms.GroupBox gbTimePeriod;
        private System.Windows.Forms.Label lblPeriodTo;
        private System.Windows.Forms.Label lblPeriodFrom;
        private System.Windows.Forms.DateTimePicker dtp6To;
        private System.Windows.Forms.DateTimePicker dtp6From;
        private System.Windows.Forms.GroupBox gbDuration;
        private System.Windows.Forms.ComboBox cmb5Hours;
        private System.Windows.Forms.CheckBox chk5UseDays;
        private System.Windows.Forms.CheckBox chk5UseSeconds;
        private System.Windows.Forms.RadioButton rbg5Readable;
        private System.Windows.Forms.RadioButton rbg5Minutes;
        private System.Windows.Forms.RadioButton rbg5Hours;
        private System.Windows.Forms.GroupBox gbFormating;
        private System.Windows.Forms.CheckBox chk4HeaderRow;
        private System.Windows.Forms.RadioButton rbg4Semicolon;
        private System.Windows.Forms.RadioButton rbg4Comma;
        private System.Windows.Forms.GroupBox gbWorkItems;
        private System.Windows.Forms.CheckBox chk3ExportComments;
        private System.Windows.Forms.CheckBox chk3ExportSessions;
        private System.Windows.Forms.RadioButton rbg3Individual;
        private System.Windows.Forms.RadioButton rbg3Summary;
        private System.Windows.Forms.GroupBox gbTasks;
        private System.Windows.Forms.RadioButton rgb2Selected;
        private System.Windows.Forms.RadioButton rgb2All;
        private System.Windows.Forms.ErrorProvider exportErrorProvider;
        private System.Windows.Forms.Button btnClose;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelPage3;
        private System.Windows.Forms.ImageList projectImageList;

        /// <summary>
        /// The object passed to the constructor. RestoreFromSettings fills it from the stored
        /// configuration, and GatherSettingsFromPageGeneral writes the dialog state back into it.
        /// </summary>
        private ExportSettings expSett;
        private System.Windows.Forms.CheckedListBox chosenTasks;
        /// <summary>
        /// The caption of rgb2Selected as set by the designer resources.
        /// UpdateNumberOfSelectedTasks always builds the new caption from this value.
        /// </summary>
        private string selectedTasksOryginalString;
        private System.Windows.Forms.GroupBox gbChoiceOfTasks;
        private System.Windows.Forms.Label lblHrs;

        private System.Windows.Forms.ComboBox cmbPredefinedPeriods;

        /// <summary>
        /// Each flag is set once its page's controls have been filled from expSett, so returning to
        /// a page keeps the user's edits instead of reloading the settings.
        /// </summary>
        private bool pageGeneralPrepared = false;
        private bool pageProjTaskPrepared = false;
        private System.Windows.Forms.Button btnHelpTasks;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Label lblPredefinedPeriods;
        /// <summary>
        /// Static, so one array serves every instance. Its order is also the item order of
        /// cmbPredefinedPeriods, which lets FindExportPeriodIndex return an array index and use it
        /// directly as a combo index.
        /// </summary>
        private static ExportWizard.PredefinedPeriod[] predefinedPeriods;

        /// <summary>
        /// Says whether the list's check states already reflect taskCheckMapping. taskCheckMapping
        /// holds the task IDs confirmed with OK, and null means none.
        /// </summary>
        private bool taskCheckMappingOk = false;
        private RaldalorInt[] taskCheckMapping = null;

        /// <summary>
        /// Disposes the designer container, which owns the error provider and the image list,
        /// before letting the base dialog release its controls.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportWizard));
            this.btnClose = new System.Windows.Forms.Button();
            this.btnFinish = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.panelPage1 = new System.Windows.Forms.Panel();
            this.gbTimePeriod = new System.Windows.Forms.GroupBox();
            this.lblPredefinedPeriods = new System.Windows.Forms.Label();
            this.cmbPredefinedPeriods = new System.Windows.Forms.ComboBox();
            this.lblPeriodTo = new System.Windows.Forms.Label();
            this.lblPeriodFrom = new System.Windows.Forms.Label();
            this.dtp6To = new System.Windows.Forms.DateTimePicker();
            this.dtp6From = new System.Windows.Forms.DateTimePicker();
            this.gbTasks = new System.Windows.Forms.GroupBox();
            this.rgb2Selected = new System.Windows.Forms.RadioButton();
            this.rgb2All = new System.Windows.Forms.RadioButton();
            this.gbDuration = new System.Windows.Forms.GroupBox();
            this.lblHrs = new System.Windows.Forms.Label();
            this.cmb5Hours = new System.Windows.Forms.ComboBox();
            this.chk5UseDays = new System.Windows.Forms.CheckBox();
            this.chk5UseSeconds = new System.Windows.Forms.CheckBox();
            this.rbg5Readable = new System.Windows.Forms.RadioButton();
            this.rbg5Minutes = new System.Windows.Forms.RadioButton();
            this.rbg5Hours = new System.Windows.Forms.RadioButton();
            this.gbFormating = new System.Windows.Forms.GroupBox();
            this.chk4HeaderRow = new System.Windows.Forms.CheckBox();
            this.rbg4Semicolon = new System.Windows.Forms.RadioButton();
            this.rbg4Comma = new System.Windows.Forms.RadioButton();
            this.gbWorkItems = new System.Windows.Forms.GroupBox();
            this.chk3ExportComments = new System.Windows.Forms.CheckBox();
            this.chk3ExportSessions = new System.Windows.Forms.CheckBox();
            this.rbg3Individual = new System.Windows.Forms.RadioButton();
            this.rbg3Summary = new System.Windows.Forms.RadioButton();
            this.exportErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.panelPage3 = new System.Windows.Forms.Panel();
            this.btnHelpTasks = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.gbChoiceOfTasks = new System.Windows.Forms.GroupBox();
            this.chosenTasks = new System.Windows.Forms.CheckedListBox();
            this.projectImageList = new System.Windows.Forms.ImageList(this.components);
            this.panelPage1.SuspendLayout();
            this.gbTimePeriod.SuspendLayout();
            this.gbTasks.SuspendLayout();
            this.gbDuration.SuspendLayout();
            this.gbFormating.SuspendLayout();
            this.gbWorkItems.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.exportErrorProvider)).BeginInit();
            this.panelPage3.SuspendLayout();
            this.gbChoiceOfTasks.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.exportErrorProvider.SetError(this.btnClose, resources.GetString("btnClose.Error"));
            this.exportErrorProvider.SetIconAlignment(this.btnClose, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnClose.IconAlignment"))));
            this.exportErrorProvider.SetIconPadding(this.btnClose, ((int)(resources.GetObject("btnClose.IconPadding"))));
            this.btnClose.Name = "btnClose";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnFinish
            // 
            resources.ApplyResources(this.btnFinish, "btnFinish");
            this.exportErrorProvider.SetError(this.btnFinish, resources.GetString("btnFinish.Error"));
            this.exportErrorProvider.SetIconAlignment(this.btnFinish, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnFinish.IconAlignment"))));
            this.exportErrorProvider.SetIconPadding(this.btnFinish, ((int)(resources.GetObject("btnFinish.IconPadding"))));
            this.btnFinish.Name = "btnFinish";
            this.btnFinish.Click += new System.EventHandler(this.btnFinish_Click);
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.exportErrorProvider.SetError(this.btnHelp, resources.GetString("btnHelp.Error"));
            this.exportErrorProvider.SetIconAlignment(this.btnHelp, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnHelp.IconAlignment"))));
            this.exportErrorProvider.SetIconPadding(this.btnHelp, ((int)(resources.GetObject("btnHelp.IconPadding"))));
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // panelPage1
            // 
            resources.ApplyResources(this.panelPage1, "panelPage1");
            this.panelPage1.Controls.Add(this.btnClose);
            this.panelPage1.Controls.Add(this.btnHelp);
            this.panelPage1.Controls.Add(this.btnFinish);
            this.panelPage1.Controls.Add(this.gbTimePeriod);
            this.panelPage1.Controls.Add(this.gbTasks);
            this.panelPage1.Controls.Add(this.gbDuration);
            this.panelPage1.Controls.Add(this.gbFormating);
            this.panelPage1.Controls.Add(this.gbWorkItems);
            this.exportErrorProvider.SetError(this.panelPage1, resources.GetString("panelPage1.Error"));
            this.exportErrorProvider.SetIconAlignment(this.panelPage1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("panelPage1.IconAlignment"))));
            this.exportErrorProvider.SetIconPadding(this.panelPage1, ((int)(resources.GetObject("panelPage1.IconPadding"))));
            this.panelPage1.Name = "panelPage1";
            // 
            // gbTimePeriod
            // 
            resources.ApplyResources(this.gbTimePeriod, "gbTimePeriod");
            this.gbTimePeriod.Controls.Add(this.lblPredefinedPeriods);
            this.gbTimePeriod.Controls.Add(this.cmbPredefinedPeriods);
            this.gbTimePeriod.Controls.Add(this.lblPeriodTo);
            this.gbTimePeriod.Controls.Add(this.lblPeriodFrom);
            this.gbTimePeriod.Controls.Add(this.dtp6To);
            this.gbTimePeriod.Controls.Add(this.dtp6From);
            this.exportErrorProvider.SetError(this.gbTimePeriod, resources.GetString("gbTimePeriod.Error"));
            this.gbTimePeriod.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.exportErrorProvider.SetIconAlignment(this.gbTimePeriod, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("gbTimePeriod.IconAlignment"))));
            this.exportErrorProvider.SetIconPadding(this.gbTimePeriod, ((int)(resources.GetObject("gbTimePeriod.IconPadding"))));
            this.gbTimePeriod.Name = "gbTimePeriod";
            this.gbTimePeriod.TabStop = false;
            // 
            // lblPredefinedPeriods
            // 
            resources.ApplyResources(this.lblPredefinedPeriods, "lblPredefinedPeriods");
            this.exportErrorProvider.SetError(this.lblPredefinedPeriods, resources.GetString("lblPredefinedPeriods.Error"));
            this.exportErrorProvider.SetIconAlignment(this.lblPredefinedPeriods, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblPredefinedPeriods.IconAlignment"))));
            this.exportErrorProvider.SetIconPadding(this.lblPredefinedPeriods, ((int)(resources.GetObject("lblPredefinedPeriods.IconPadding"))));
            this.lblPredefinedPeriods.Name = "lblPredefinedPeriods";
            // 
            // cmbPredefinedPeriods
            // 
            resources.ApplyResources(this.cmbPredefinedPeriods, "cmbPredefinedPeriods");
            this.cmbPredefinedPeriods.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.exportErrorProvider.SetError(this.cmbPredefinedPeriods, resources.GetString("cmbPredefinedPeriods.Error"));
            this.cmbPredefinedPeriods.FormattingEnabled = true;
            this.exportErrorProvider.SetIconAlignment(this.cmbPredefinedPeriods, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmbPredefinedPeriods.IconAlignment"))));
            this.exportErrorProvider.SetIconPadding(this.cmbPredefinedPeriods, ((int)(resources.GetObject("cmbPredefinedPeriods.IconPadding"))));
            this.cmbPredefinedPeriods.Name = "cmbPredefinedPeriods";
            this.cmbPredefinedPeriods.SelectedIndexChanged += new System.EventHandler(this.cmbPredefinedPeriods_SelectedIndexChanged);
            // 
            // lblPeriodTo
            // 
            resources.ApplyResources(this.lblPeriodTo, "lblPeriodTo");
            this.exportErrorProvider.SetError(this.lblPeriodTo, resources.GetString("lblPeriodTo.Error"));
            this.lblPeriodTo.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.exportErrorProvider.SetIconAlignment(this.lblPeriodTo, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblPeriodTo.IconAlignment"))));
            this.exportErrorProvider.SetIconPadding(this.lblPeriodTo, ((int)(resources.GetObject("lblPeriodTo.IconPadding"))));
            this.lblPeriodTo.Name = "lblPeriodTo";
            // 
            // lblPeriodFrom
            // 
            resources.ApplyResources(this.lblPeriodFrom, "lblPeriodFrom");
            this.exportErrorProvider.SetError(this.lblPeriodFrom, resources.GetString("lblPeriodFrom.Error"));
            this.lblPeriodFrom.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.exportErrorProvider.SetIconAlignment(this.lblPeriodFrom, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblPeriodFrom.IconAlignment"))));
            this.exportErrorProvider.SetIconPadding(this.lblPeriodFrom, ((int)(resources.GetObject("lblPeriodFrom.IconPadding"))));
            this.lblPeriodFrom.Name = "lblPeriodFrom";
            // 
            // dtp6To
            // 
            resources.ApplyResources(this.dtp6To, "dtp6To");
            this.exportErrorProvider.SetError(this.dtp6To, resources.GetString("dtp6To.Error"));
            this.exportErrorProvider.SetIconAlignment(this.dtp6To, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("dtp6To.IconAlignment"))));
            this.exportErrorProvider.SetIconPadding(this.dtp6To, ((int)(resources.GetObject("dtp6To.IconPadding"))));
            this.dtp6To.Name = "dtp6To";
            this.dtp6To.ValueChanged += new System.EventHandler(this.dtp6To_ValueChanged);
            // 
            // dtp6From
            // 
            resources.ApplyResources(this.dtp6From, "dtp6From");
            this.exportErrorProvider.SetError(this.dtp6From, resources.GetString("dtp6From.Error"));
            this.exportErrorProvider.SetIconAlignment(this.dtp6From, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("dtp6From.IconAlignment"))));
            this.exportErrorProvider.SetIconPadding(this.dtp6From, ((int)(resources.GetObject("dtp6From.IconPadding"))));
            this.dtp6From.Name = "dtp6From";
            this.dtp6From.ValueChanged += new System.EventHandler(this.dtp6From_ValueChanged);
            // 
            // gbTasks
            // 
            resources.ApplyResources(this.gbTasks, "gbTasks");
            this.gbTasks.Controls.Add(this.rgb2Selected);
            this.gbTasks.Controls.Add(this.rgb2All);
            this.exportErrorProvider.SetError(this.gbTasks, resources.GetString("gbTasks.Error"));
            this.gbTasks.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.exportErrorProvider.SetIconAlignment(this.gbTasks, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("gbTasks.IconAlignment"))));
            this.exportErrorProvider.SetIconPadding(this.gbTasks, ((int)(resources.GetObject("gbTasks.IconPadding"))));
            this.gbTasks.Name = "gbTasks";
            this.gbTasks.TabStop = false;
            // 
            // rgb2Selected
            // 
            resources.ApplyResources(this.rgb2Selected, "rgb2Selected");
            this.exportErrorProvider.SetError(this.rgb2Selected, resources.GetString("rgb2Selected.Error"));
            this.exportErrorProvider.SetIconAlignment(this.rgb2Selected, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("rgb2Selected.IconAlignment"))));
            this.exportErrorProvider.SetIconPadding(this.rgb2Selected, ((int)(resources.GetObject("rgb2Selected.IconPadding"))));
            this.rgb2Selected.Name = "rgb2Selected";
            this.rgb2Selected.Click += new System.EventHandler(this.rgb2Selected_Click);
            this.rgb2Selected.CheckedChanged += new System.EventHandler(this.rgb2Selected_CheckedChanged);
            // 
            // rgb2All
            // 
            resources.ApplyResources(this.rgb2All, "rgb2All");
            this.exportErrorProvider.SetError(this.rgb2All, resources.GetString("rgb2All.Error"));
            this.exportErrorProvider.SetIconAlignment(this.rgb2All, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("rgb2All.IconAlignment"))));
            this.exportErrorProvider.SetIconPadding(this.rgb2All, ((int)(resources.GetObject("rgb2All.IconPadding"))));
            this.rgb2All.Name = "rgb2All";
            this.rgb2All.CheckedChanged += new System.EventHandler(this.rgb2All_CheckedChanged);
            // 
            // gbDuration
            // 
            resources.ApplyResources(this.gbDuration, "gbDuration");
            this.gbDuration.Controls.Add(this.lblHrs);
            this.gbDuration.Controls.Add(this.cmb5Hours);
            this.gbDuration.Controls.Add(this.chk5UseDays);
            this.gbDuration.Controls.Add(this.chk5UseSeconds);
            this.gbDuration.Controls.Add(this.rbg5Readable);
            this.gbDuration.Controls.Add(this.rbg5Minutes);
            this.gbDuration.Controls.Add(this.rbg5Hours);
            this.exportErrorProvider.SetError(this.gbDuration, resources.GetString("gbDuration.Error"));
            this.gbDuration.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.exportErrorProvider.SetIconAlignment(this.gbDuration, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("gbDuration.IconAlignment"))));
            this.exportErrorProvider.SetIconPadding(this.gbDuration, ((int)(resources.GetObject("gbDuration.IconPadding"))));
            this.gbDuration.Name = "gbDuration";
            this.gbDuration.TabStop = false;
            // 
            // lblHrs
            // 
            resources.ApplyResources(this.lblHrs, "lblHrs");
            this.exportErrorProvider.SetError(this.lblHrs, resources.GetString("lblHrs.Error"));
            this.lblHrs.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.exportErrorProvider.SetIconAlignment(this.lblHrs, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblHrs.IconAlignment"))));
            this.exportErrorProvider.SetIconPadding(this.lblHrs, ((int)(resources.GetObject("lblHrs.IconPadding"))));
            this.lblHrs.Name = "lblHrs";
            // 
            // cmb5Hours
            // 
            resources.ApplyResources(this.cmb5Hours, "cmb5Hours");
            this.exportErrorProvider.SetError(this.cmb5Hours, resources.GetString("cmb5Hours.Error"));
            this.exportErrorProvider.SetIconAlignment(this.cmb5Hours, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cmb5Hours.IconAlignment"))));
            this.exportErrorProvider.SetIconPadding(this.cmb5Hours, ((int)(resources.GetObject("cmb5Hours.IconPadding"))));
            this.cmb5Hours.Items.AddRange(new object[] {
            resources.GetString("cmb5Hours.Items"),
            resources.GetString("cmb5Hours.Items1"),
            resources.GetString("cmb5Hours.Items2"),
            resources.GetString("cmb5Hours.Items3")});
            this.cmb5Hours.Name = "cmb5Hours";
            // 
            // chk5UseDays
            // 
            resources.ApplyResources(this.chk5UseDays, "chk5UseDays");
            this.exportErrorProvider.SetError(this.chk5UseDays, resources.GetString("chk5UseDays.Error"));
            this.exportErrorProvider.SetIconAlignment(this.chk5UseDays, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chk5UseDays.IconAlignment"))));
            this.exportErrorProvider.SetIconPadding(this.chk5UseDays, ((int)(resources.GetObject("chk5UseDays.IconPadding"))));
            this.chk5UseDays.Name = "chk5UseDays";
            this.chk5UseDays.CheckedChanged += new System.EventHandler(this.chk5UseDays_CheckedChanged);
            // 
            // chk5UseSeconds
            // 
            resources.ApplyResources(this.chk5UseSeconds, "chk5UseSeconds");
            this.exportErrorProvider.SetError(this.chk5UseSeconds, resources.GetString("chk5UseSeconds.Error"));
            this.exportErrorProvider.SetIconAlignment(this.chk5UseSeconds, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chk5UseSeconds.IconAlignment"))));
            this.exportErrorProvider.SetIconPadding(this.chk5UseSeconds, ((int)(resources.GetObject("chk5UseSeconds.IconPadding"))));
            this.chk5UseSeconds.Name = "chk5UseSeconds";
            // 
            // rbg5Readable
            // 
            resources.ApplyResources(this.rbg5Readable, "rbg5Readable");
            this.exportErrorProvider.SetError(this.rbg5Readable, resources.GetString("rbg5Readable.Error"));
            this.exportErrorProvider.SetIconAlignment(this.rbg5Readable, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("rbg5Readable.IconAlignment"))));
            this.exportErrorProvider.SetIconPadding(this.rbg5Readable, ((int)(resources.GetObject("rbg5Readable.IconPadding"))));
            this.rbg5Readable.Name = "rbg5Readable";
            this.rbg5Readable.CheckedChanged += new System.EventHandler(this.rbg5Readable_CheckedChanged);
            // 
            // rbg5Minutes
            // 
            resources.ApplyResources(this.rbg5Minutes, "rbg5Minutes");
            this.exportErrorProvider.SetError(this.rbg5Minutes, resources.GetString("rbg5Minutes.Error"));
            this.exportErrorProvider.SetIconAlignment(this.rbg5Minutes, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("rbg5Minutes.IconAlignment"))));
            this.exportErrorProvider.SetIconPadding(this.rbg5Minutes, ((int)(resources.GetObject("rbg5Minutes.IconPadding"))));
            this.rbg5Minutes.Name = "rbg5Minutes";
            this.rbg5Minutes.CheckedChanged += new System.EventHandler(this.rbg5Minutes_CheckedChanged);
            // 
            // rbg5Hours
            // 
            resources.ApplyResources(this.rbg5Hours, "rbg5Hours");
            this.exportErrorProvider.SetError(this.rbg5Hours, resources.GetString("rbg5Hours.Error"));
            this.exportErrorProvider.SetIconAlignment(this.rbg5Hours, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("rbg5Hours.IconAlignment"))));
            this.exportErrorProvider.SetIconPadding(this.rbg5Hours, ((int)(resources.GetObject("rbg5Hours.IconPadding"))));
            this.rbg5Hours.Name = "rbg5Hours";
            this.rbg5Hours.CheckedChanged += new System.EventHandler(this.rbg5Hours_CheckedChanged);
            // 
            // gbFormating
            // 
            resources.ApplyResources(this.gbFormating, "gbFormating");
            this.gbFormating.Controls.Add(this.chk4HeaderRow);
            this.gbFormating.Controls.Add(this.rbg4Semicolon);
            this.gbFormating.Controls.Add(this.rbg4Comma);
            this.exportErrorProvider.SetError(this.gbFormating, resources.GetString("gbFormating.Error"));
            this.gbFormating.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.exportErrorProvider.SetIconAlignment(this.gbFormating, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("gbFormating.IconAlignment"))));
            this.exportErrorProvider.SetIconPadding(this.gbFormating, ((int)(resources.GetObject("gbFormating.IconPadding"))));
            this.gbFormating.Name = "gbFormating";
            this.gbFormating.TabStop = false;
            // 
            // chk4HeaderRow
            // 
            resources.ApplyResources(this.chk4HeaderRow, "chk4HeaderRow");
            this.exportErrorProvider.SetError(this.chk4HeaderRow, resources.GetString("chk4HeaderRow.Error"));
            this.exportErrorProvider.SetIconAlignment(this.chk4HeaderRow, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chk4HeaderRow.IconAlignment"))));
            this.exportErrorProvider.SetIconPadding(this.chk4HeaderRow, ((int)(resources.GetObject("chk4HeaderRow.IconPadding"))));
            this.chk4HeaderRow.Name = "chk4HeaderRow";
            // 
            // rbg4Semicolon
            // 
            resources.ApplyResources(this.rbg4Semicolon, "rbg4Semicolon");
            this.exportErrorProvider.SetError(this.rbg4Semicolon, resources.GetString("rbg4Semicolon.Error"));
            this.exportErrorProvider.SetIconAlignment(this.rbg4Semicolon, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("rbg4Semicolon.IconAlignment"))));
            this.exportErrorProvider.SetIconPadding(this.rbg4Semicolon, ((int)(resources.GetObject("rbg4Semicolon.IconPadding"))));
            this.rbg4Semicolon.Name = "rbg4Semicolon";
            // 
            // rbg4Comma
            // 
            resources.ApplyResources(this.rbg4Comma, "rbg4Comma");
            this.exportErrorProvider.SetError(this.rbg4Comma, resources.GetString("rbg4Comma.Error"));
            this.exportErrorProvider.SetIconAlignment(this.rbg4Comma, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("rbg4Comma.IconAlignment"))));
            this.exportErrorProvider.SetIconPadding(this.rbg4Comma, ((int)(resources.GetObject("rbg4Comma.IconPadding"))));
            this.rbg4Comma.Name = "rbg4Comma";
            // 
            // gbWorkItems
            // 
            resources.ApplyResources(this.gbWorkItems, "gbWorkItems");
            this.gbWorkItems.Controls.Add(this.chk3ExportComments);
            this.gbWorkItems.Controls.Add(this.chk3ExportSessions);
            this.gbWorkItems.Controls.Add(this.rbg3Individual);
            this.gbWorkItems.Controls.Add(this.rbg3Summary);
            this.exportErrorProvider.SetError(this.gbWorkItems, resources.GetString("gbWorkItems.Error"));
            this.gbWorkItems.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.exportErrorProvider.SetIconAlignment(this.gbWorkItems, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("gbWorkItems.IconAlignment"))));
            this.exportErrorProvider.SetIconPadding(this.gbWorkItems, ((int)(resources.GetObject("gbWorkItems.IconPadding"))));
            this.gbWorkItems.Name = "gbWorkItems";
            this.gbWorkItems.TabStop = false;
            // 
            // chk3ExportComments
            // 
            resources.ApplyResources(this.chk3ExportComments, "chk3ExportComments");
            this.exportErrorProvider.SetError(this.chk3ExportComments, resources.GetString("chk3ExportComments.Error"));
            this.exportErrorProvider.SetIconAlignment(this.chk3ExportComments, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chk3ExportComments.IconAlignment"))));
            this.exportErrorProvider.SetIconPadding(this.chk3ExportComments, ((int)(resources.GetObject("chk3ExportComments.IconPadding"))));
            this.chk3ExportComments.Name = "chk3ExportComments";
            // 
            // chk3ExportSessions
            // 
            resources.ApplyResources(this.chk3ExportSessions, "chk3ExportSessions");
            this.exportErrorProvider.SetError(this.chk3ExportSessions, resources.GetString("chk3ExportSessions.Error"));
            this.exportErrorProvider.SetIconAlignment(this.chk3ExportSessions, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chk3ExportSessions.IconAlignment"))));
            this.exportErrorProvider.SetIconPadding(this.chk3ExportSessions, ((int)(resources.GetObject("chk3ExportSessions.IconPadding"))));
            this.chk3ExportSessions.Name = "chk3ExportSessions";
            // 
            // rbg3Individual
            // 
            resources.ApplyResources(this.rbg3Individual, "rbg3Individual");
            this.exportErrorProvider.SetError(this.rbg3Individual, resources.GetString("rbg3Individual.Error"));
            this.exportErrorProvider.SetIconAlignment(this.rbg3Individual, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("rbg3Individual.IconAlignment"))));
            this.exportErrorProvider.SetIconPadding(this.rbg3Individual, ((int)(resources.GetObject("rbg3Individual.IconPadding"))));
            this.rbg3Individual.Name = "rbg3Individual";
            this.rbg3Individual.CheckedChanged += new System.EventHandler(this.rbg3Individual_CheckedChanged);
            // 
            // rbg3Summary
            // 
            resources.ApplyResources(this.rbg3Summary, "rbg3Summary");
            this.exportErrorProvider.SetError(this.rbg3Summary, resources.GetString("rbg3Summary.Error"));
            this.exportErrorProvider.SetIconAlignment(this.rbg3Summary, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("rbg3Summary.IconAlignment"))));
            this.exportErrorProvider.SetIconPadding(this.rbg3Summary, ((int)(resources.GetObject("rbg3Summary.IconPadding"))));
            this.rbg3Summary.Name = "rbg3Summary";
            this.rbg3Summary.CheckedChanged += new System.EventHandler(this.rbg3Summary_CheckedChanged);
            // 
            // exportErrorProvider
            // 
            this.exportErrorProvider.ContainerControl = this;
            resources.ApplyResources(this.exportErrorProvider, "exportErrorProvider");
            // 
            // panelPage3
            // 
            resources.ApplyResources(this.panelPage3, "panelPage3");
            this.panelPage3.Controls.Add(this.btnHelpTasks);
            this.panelPage3.Controls.Add(this.btnCancel);
            this.panelPage3.Controls.Add(this.btnOk);
            this.panelPage3.Controls.Add(this.gbChoiceOfTasks);
            this.exportErrorProvider.SetError(this.panelPage3, resources.GetString("panelPage3.Error"));
            this.exportErrorProvider.SetIconAlignment(this.panelPage3, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("panelPage3.IconAlignment"))));
            this.exportErrorProvider.SetIconPadding(this.panelPage3, ((int)(resources.GetObject("panelPage3.IconPadding"))));
            this.panelPage3.Name = "panelPage3";
            // 
            // btnHelpTasks
            // 
            resources.ApplyResources(this.btnHelpTasks, "btnHelpTasks");
            this.exportErrorProvider.SetError(this.btnHelpTasks, resources.GetString("btnHelpTasks.Error"));
            this.exportErrorProvider.SetIconAlignment(this.btnHelpTasks, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnHelpTasks.IconAlignment"))));
            this.exportErrorProvider.SetIconPadding(this.btnHelpTasks, ((int)(resources.GetObject("btnHelpTasks.IconPadding"))));
            this.btnHelpTasks.Name = "btnHelpTasks";
            this.btnHelpTasks.Click += new System.EventHandler(this.btnHelpTasks_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.exportErrorProvider.SetError(this.btnCancel, resources.GetString("btnCancel.Error"));
            this.exportErrorProvider.SetIconAlignment(this.btnCancel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnCancel.IconAlignment"))));
            this.exportErrorProvider.SetIconPadding(this.btnCancel, ((int)(resources.GetObject("btnCancel.IconPadding"))));
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.exportErrorProvider.SetError(this.btnOk, resources.GetString("btnOk.Error"));
            this.exportErrorProvider.SetIconAlignment(this.btnOk, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnOk.IconAlignment"))));
            this.exportErrorProvider.SetIconPadding(this.btnOk, ((int)(resources.GetObject("btnOk.IconPadding"))));
            this.btnOk.Name = "btnOk";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // gbChoiceOfTasks
            // 
            resources.ApplyResources(this.gbChoiceOfTasks, "gbChoiceOfTasks");
            this.gbChoiceOfTasks.Controls.Add(this.chosenTasks);
            this.exportErrorProvider.SetError(this.gbChoiceOfTasks, resources.GetString("gbChoiceOfTasks.Error"));
            this.gbChoiceOfTasks.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.exportErrorProvider.SetIconAlignment(this.gbChoiceOfTasks, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("gbChoiceOfTasks.IconAlignment"))));
            this.exportErrorProvider.SetIconPadding(this.gbChoiceOfTasks, ((int)(resources.GetObject("gbChoiceOfTasks.IconPadding"))));
            this.gbChoiceOfTasks.Name = "gbChoiceOfTasks";
            this.gbChoiceOfTasks.TabStop = false;
            // 
            // chosenTasks
            // 
            resources.ApplyResources(this.chosenTasks, "chosenTasks");
            this.chosenTasks.CheckOnClick = true;
            this.exportErrorProvider.SetError(this.chosenTasks, resources.GetString("chosenTasks.Error"));
            this.exportErrorProvider.SetIconAlignment(this.chosenTasks, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chosenTasks.IconAlignment"))));
            this.exportErrorProvider.SetIconPadding(this.chosenTasks, ((int)(resources.GetObject("chosenTasks.IconPadding"))));
            this.chosenTasks.Name = "chosenTasks";
            // 
            // projectImageList
            // 
            this.projectImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("projectImageList.ImageStream")));
            this.projectImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.projectImageList.Images.SetKeyName(0, "");
            this.projectImageList.Images.SetKeyName(1, "");
            // 
            // ExportWizard
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panelPage1);
            this.Controls.Add(this.panelPage3);
            this.Name = "ExportWizard";
            this.panelPage1.ResumeLayout(false);
            this.gbTimePeriod.ResumeLayout(false);
            this.gbTimePeriod.PerformLayout();
            this.gbTasks.ResumeLayout(false);
            this.gbDuration.ResumeLayout(false);
            this.gbFormating.ResumeLayout(false);
            this.gbWorkItems.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.exportErrorProvider)).EndInit();
            this.panelPage3.ResumeLayout(false);
            this.gbChoiceOfTasks.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Built once and shared by all instances, so the display names come from the resources as
        /// they stand on first use.
        /// </summary>
        private static void PreparePredefinedPeriods()
        {
            if (predefinedPeriods != null)
            {
                return;
            }
            predefinedPeriods = new PredefinedPeriod[]
                                    {
                                        new PredefinedPeriod(ExportPeriod.AllData, ExportWizardResx.Export_AllData),
                                        new PredefinedPeriod(ExportPeriod.ThisYear, ExportWizardResx.Export_ThisYear),
                                        new PredefinedPeriod(ExportPeriod.LastYear, ExportWizardResx.Export_LastYear),
                                        new PredefinedPeriod(ExportPeriod.ThisMonth, ExportWizardResx.Export_ThisMonth),
                                        new PredefinedPeriod(ExportPeriod.LastMonth, ExportWizardResx.Export_LastMonth),
                                        new PredefinedPeriod(ExportPeriod.ThisWeek, ExportWizardResx.Export_ThisWeek),
                                        new PredefinedPeriod(ExportPeriod.LastWeek, ExportWizardResx.Export_LastWeek),
                                        new PredefinedPeriod(ExportPeriod.Today, ExportWizardResx.Export_Today),
                                        new PredefinedPeriod(ExportPeriod.Yesterday, ExportWizardResx.Export_Yesterday),
                                    };
        }

        /// <summary>
        /// Adds the items without selecting any. This must run before any date picker gets a value,
        /// because DateSelectionChanged puts a matching array index straight into this combo box's
        /// SelectedIndex.
        /// </summary>
        private void SetupPredefinedPeriods(ComboBox combobox)
        {
            PreparePredefinedPeriods();

            foreach (PredefinedPeriod period in predefinedPeriods)
            {
                combobox.Items.Add(period);
            }
        }

        /// <summary>
        /// Order matters here. The controls must exist before the caption is read, the combo box
        /// must be filled before dates are set, and InitializeDateTimePickers runs before any value
        /// is put into the pickers.
        /// </summary>
        internal ExportWizard( ExportSettings expSett )
		{
			this.expSett = expSett;
            InitializeComponent();
            
            // The original caption is kept so the task count can be appended and later removed
            // without being added twice.
            selectedTasksOryginalString = rgb2Selected.Text;

            SetupPredefinedPeriods(cmbPredefinedPeriods);

            FormattingCenter.Adapter.InitializeDateTimePickers(new DateTimePicker[] {dtp6From, dtp6To});

            // RestoreFromSettings fills expSett and the task caption. The general page's controls
            // take those values only when GotoPageGeneral runs next.
            RestoreFromSettings();
            // The general page is shown first. The tasks page loads its data only when first
            // opened.
            GotoPageGeneral();
        }

        /// <summary>
        /// Only the first call copies expSett into the controls. Later calls only swap panels, so
        /// unsaved edits survive a trip to the tasks page.
        /// </summary>
        private void GotoPageGeneral()
        {
            if (!pageGeneralPrepared)
            {
                ApplySettingsForPageGeneral();
                pageGeneralPrepared = true;
            }

            panelPage3.Visible = false;
            panelPage1.Visible = true;
        }

        /// <summary>
        /// Can run more than once for one click, because rgb2Selected raises both CheckedChanged
        /// and Click. The two flags turn every call after the first into a plain panel swap.
        /// </summary>
        private void GotoPageTasks()
        {
            if (!pageProjTaskPrepared)
            {
                ApplySettingsForPageTasks();
                pageProjTaskPrepared = true;
            }

            // Runs on every visit, not only the first, so after a Cancel has cleared
            // taskCheckMappingOk the confirmed checks are applied again here.
            CheckTaskCheckMappings();

            panelPage1.Visible = false;
            panelPage3.Visible = true;

        }

        /// <summary>
        /// Fills every general-page control from expSett. If setting rgb2Selected.Checked changes
        /// its state, its CheckedChanged handler runs GotoPageTasks, which loads the task list and
        /// shows the tasks panel. GotoPageGeneral hides that panel again after this method returns.
        /// </summary>
        private void ApplySettingsForPageGeneral()
        {
            switch (expSett.exportedTasks)
            {
                case StxExportedTasks.All:
                    rgb2All.Checked = true;
                    break;
                case StxExportedTasks.Selected:
                    rgb2Selected.Checked = true;
                    break;
            }

            switch (expSett.exportedWorkItems)
            {
                case StxExportedWorkItems.Individual:
                    rbg3Individual.Checked = true;
                    break;
                case StxExportedWorkItems.Summary:
                    rbg3Summary.Checked = true;
                    break;
            }

            chk3ExportSessions.Checked = expSett.exportNumberOfSessions;
            chk3ExportComments.Checked = expSett.exportComments;

            // Setting From first fires DateSelectionChanged while To still holds its old value,
            // which may select no period. Setting To fires it again with both new dates, and that
            // second pass picks the combo entry matching the restored range, if any.
            dtp6From.Value = expSett.timePeriodFrom;
            dtp6To.Value = expSett.timePeriodTo;

            switch (expSett.exportedDurationFmt)
            {
                case StxExportedDurationFormatting.Hours:
                    rbg5Hours.Checked = true;
                    break;
                case StxExportedDurationFormatting.Minutes:
                    rbg5Minutes.Checked = true;
                    break;
                case StxExportedDurationFormatting.Readable:
                    rbg5Readable.Checked = true;
                    break;
            }
            
            
            chk5UseSeconds.Checked = expSett.durationUseSeconds;
            chk5UseDays.Checked = expSett.durationUseDays;
            // The text is filled even when days are off, because GatherSettingsFromPageGeneral
            // parses cmb5Hours whether or not chk5UseDays is checked.
            cmb5Hours.Text = expSett.durationDayLength.ToString();
            // Set directly because chk5UseDays raises CheckedChanged only when its state changes.
            // When the stored value equals the current one, DayFormattingChanged never runs.
            cmb5Hours.Enabled = expSett.durationUseDays;

            switch(expSett.exportedOutputFmt)
            {
                case StxExportedOutputFormatting.separatorComma:
                    rbg4Comma.Checked = true;
                    break;
                case StxExportedOutputFormatting.separatorSemicolon:
                    rbg4Semicolon.Checked = true;
                    break;
            }

            chk4HeaderRow.Checked = expSett.exportHeaderRow;

        }
        #region Period Selection

        private void cmbPredefinedPeriods_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            PredefinedPeriodsSelectedIndexChanged();
        }

        /// <summary>
        /// Applies the chosen predefined period to both date pickers. The flag is cleared while the
        /// pickers are set, so their ValueChanged handlers do not try to map the dates back onto
        /// the combo box halfway through. Without it, setting From alone could match no period and
        /// reset the selection to -1.
        /// </summary>
        private void PredefinedPeriodsSelectedIndexChanged()
        {
            if (!datePickerEventsEnabled)
            {
                return;
            }

            // A SelectedIndex of -1 yields a null item, so clearing the selection leaves the
            // pickers unchanged.
            PredefinedPeriod selectedItem = cmbPredefinedPeriods.SelectedItem as PredefinedPeriod;
            if (selectedItem == null)
            {
                return;
            }

            DateTime dateTimeFrom;
            DateTime dateTimeTo;
            // This is the same computation that FindExportPeriodIndex repeats for each entry when
            // it compares the pickers.
            ExportSettings.GetPredefinedDate(selectedItem.Code, out dateTimeFrom, out dateTimeTo);

            try
            {
                // The flag is restored in finally. Setting a picker's Value outside its MinDate to
                // MaxDate range throws, and without the finally both handlers would stay disabled
                // for the rest of the dialog's life.
                datePickerEventsEnabled = false;
                dtp6From.Value = dateTimeFrom;
                dtp6To.Value = dateTimeTo;
            }
            finally
            {
                datePickerEventsEnabled = true;
            }
        }

        private void dtp6From_ValueChanged(object sender, System.EventArgs e)
        {
            DateSelectionChanged();
        }

        private void dtp6To_ValueChanged(object sender, System.EventArgs e)
        {
            DateSelectionChanged();
        }

        /// <summary>
        /// Selects the predefined period whose computed range matches the pickers exactly, or
        /// clears the selection (index -1) when none matches. The flag stops the resulting
        /// SelectedIndexChanged from writing the dates back into the pickers.
        /// </summary>
        private void DateSelectionChanged()
        {
            if (!datePickerEventsEnabled)
            {
                return;
            }

            // Both pickers are read together, and a period matches only when both ends are equal.
            int index = FindExportPeriodIndex(dtp6From.Value, dtp6To.Value);
            try
            {
                datePickerEventsEnabled = false;
                cmbPredefinedPeriods.SelectedIndex = index;
            }
            finally
            {
                // Restored in finally for the same reason as in
                // PredefinedPeriodsSelectedIndexChanged, so an exception cannot leave the guard
                // off.
                datePickerEventsEnabled = true;
            }
        }

        /// <summary>
        /// Each predefined range is recomputed on every call, so periods tied to the current date
        /// (such as Today or ThisWeek) are compared against today's range. The first match in array
        /// order wins, so when two periods yield the same range the earlier entry is selected.
        /// </summary>
        private int FindExportPeriodIndex(DateTime dateTimeFrom, DateTime dateTimeTo)
        {
            // Relies on predefinedPeriods being built already, which the constructor ensures
            // through SetupPredefinedPeriods.
            for (int i = 0; i < predefinedPeriods.Length; i++)
            {
                DateTime timeFrom;
                DateTime timeTo;
                ExportSettings.GetPredefinedDate(predefinedPeriods[i].Code, out timeFrom, out timeTo);
                // DateTime equality compares the full value, including time of day. A picker that
                // differs from the computed range only in its time therefore counts as no match.
                if (timeFrom == dateTimeFrom && timeTo == dateTimeTo)
                {
                    return i;
                }
            }
            // -1 is a valid SelectedIndex that clears the combo box. GetExportPeriod later reads
            // that state as Custom.
            return -1;
        }
#endregion

        /// <summary>
        /// Shared guard for the picker and combo-box handlers. While false, each handler returns at
        /// once, which breaks the loop in which each control would update the other.
        /// </summary>
        private bool datePickerEventsEnabled = true;

        private void rbg3Summary_CheckedChanged(object sender, System.EventArgs e)
        {
            WorkItemsSettingChanged(StxExportedWorkItems.Summary);
        }

        private void rbg3Individual_CheckedChanged(object sender, System.EventArgs e)
        {
            WorkItemsSettingChanged(StxExportedWorkItems.Individual);
        }

        /// <summary>
        /// Comments belong only to individual entries and session counts only to the summary. The
        /// option that does not apply is unchecked as well as disabled, so a stale true value is
        /// never gathered into the settings.
        /// </summary>
        private void WorkItemsSettingChanged(StxExportedWorkItems stxWorkItems)
        {
            // For example, Summary clears and disables comments and enables sessions, and
            // Individual does the reverse.
            if (stxWorkItems != StxExportedWorkItems.Individual)
            {
                chk3ExportComments.Checked = false;
                chk3ExportComments.Enabled = false;
            }
            else
            {
                chk3ExportComments.Enabled = true;
            }
            
            if (stxWorkItems != StxExportedWorkItems.Summary)
            {
                chk3ExportSessions.Checked = false;
                chk3ExportSessions.Enabled = false;
            }
            else
            {
                chk3ExportSessions.Enabled = true;
            }
        }

        private void rbg5Hours_CheckedChanged(object sender, System.EventArgs e)
        {
            DurationFormatChanged(StxExportedDurationFormatting.Hours);
        }

        private void rbg5Minutes_CheckedChanged(object sender, System.EventArgs e)
        {
            DurationFormatChanged(StxExportedDurationFormatting.Minutes);
        }

        private void rbg5Readable_CheckedChanged(object sender, System.EventArgs e)
        {
            DurationFormatChanged(StxExportedDurationFormatting.Readable);
        }

        /// <summary>
        /// The day and seconds options apply only to the readable format. cmb5Hours is left alone
        /// here; its enabled state follows chk5UseDays.
        /// </summary>
        private void DurationFormatChanged(StxExportedDurationFormatting stxDurationFmt)
        {
            // Hours and Minutes disable the day and seconds options without clearing their check
            // marks. Their checked values still reach expSett through
            // GatherSettingsFromPageGeneral.
            if (stxDurationFmt != StxExportedDurationFormatting.Readable)
            {
                chk5UseDays.Enabled = false;
                chk5UseSeconds.Enabled = false;
                lblHrs.Enabled = false;
            }
            else
            {
                chk5UseSeconds.Enabled = true;
                chk5UseDays.Enabled = true;
                lblHrs.Enabled = true;
            }
        }

        private void chk5UseDays_CheckedChanged(object sender, System.EventArgs e)
        {
            DayFormattingChanged(chk5UseDays.Checked);
        }

        /// <summary>
        /// Only enablement changes. The text stays, so unchecking and re-checking days brings back
        /// the earlier hours value.
        /// </summary>
        private void DayFormattingChanged(bool isChecked)
        {
            cmb5Hours.Enabled = isChecked;
        }

        private void rgb2All_CheckedChanged(object sender, System.EventArgs e)
        {

            TaskSelectionChangedOrClicked();
        }

        private void rgb2Selected_CheckedChanged(object sender, System.EventArgs e)
        {
            TaskSelectionChangedOrClicked();
        }

        private void rgb2Selected_Click(object sender, System.EventArgs e)
        {
            TaskSelectionChangedOrClicked();
        }

        /// <summary>
        /// Both CheckedChanged and Click lead here. Click also opens the tasks page when "Selected"
        /// is already checked and the user clicks it again. The early return ignores events fired
        /// while "Selected" is turning off.
        /// </summary>
        private void TaskSelectionChangedOrClicked()
        {
            if (!rgb2Selected.Checked)
            {
                return; 
            }
            GotoPageTasks();
        }

        /// <summary>
        /// Loads the task tree once, the first time the tasks page opens. The UpdateLock keeps the
        /// list from redrawing while items are added.
        /// </summary>
        private void ApplySettingsForPageTasks()
        {
            // The using block releases the lock even if the server query throws.
            using (Soldetix.Raldalor.Framework.UpdateLock.Begin(chosenTasks))
            {
                TaskTree keyTaskTreeRead;
                using (ViewGeneric viewGeneric = ClientFactory.VGeneric())
                {
                    // The whole tree comes back in one query. The walk below reads roots and
                    // children from that tree object.
                    keyTaskTreeRead = viewGeneric.ExecuteQuery(logic => logic.GetTaskTree());
                    // Now, for all tasks in the Maple's database, create a full tree of main tasks pointing to corresponding set of subtasks...
                    AddTaskToListTree(keyTaskTreeRead, viewGeneric, chosenTasks, keyTaskTreeRead.EnumerateValues(), 0);
                }
            }

            // When no selection was saved, taskCheckMapping keeps its current value, which is null
            // on a fresh dialog.
            if (expSett.taskSelection != null)
            {
                // The mapping is a copy, so checking and unchecking tasks here never changes
                // expSett until Finish copies it back.
                taskCheckMapping = (RaldalorInt[])expSett.taskSelection.Clone();
            }
        }

        /// <summary>
        /// Adds the tasks depth-first, each parent just before its children, with level rising by
        /// one for each depth. For example, a root task goes in at level 0 and its subtask right
        /// after it at level 1. The flat list order therefore keeps the tree order.
        /// </summary>
        private void AddTaskToListTree(TaskTree taskTree, ILogicExecutor logicExecutor, CheckedListBox taskListBox, IEnumerable<DtoTask> listOftask, int level)
        {
            foreach (DtoTask dtoItem in listOftask)
            {
                // Every item starts unchecked. CheckTaskCheckMappings sets the saved checks
                // afterwards by matching TaskId.
                taskListBox.Items.Add(new TaskInTaskList(dtoItem.Id, dtoItem.Name.ValueNative, level),
                    CheckState.Unchecked);
                if (taskTree.HasChildren(dtoItem.Id))
                {
                    AddTaskToListTree(taskTree, logicExecutor, taskListBox, taskTree.EnumerateValues(dtoItem.Id), level + 1);
                }
            }
        }

        /// <summary>
        /// Copies the saved task IDs into the check states once per visit to the tasks page. An
        /// empty or null mapping leaves every item unchecked. The flag is reset on Cancel, so the
        /// next visit discards the user's unsaved check changes and restores the last confirmed
        /// mapping.
        /// </summary>
        private void CheckTaskCheckMappings()
        {
            if (taskCheckMappingOk)
            {
                return;
            }

            // When the mapping is null or empty, this loop is skipped and the current check states
            // are left as they are.
            if (taskCheckMapping != null && taskCheckMapping.Length > 0)
            {
                for (int i = 0; i < chosenTasks.Items.Count; i++)
                {
                    TaskInTaskList taskInList = (TaskInTaskList)chosenTasks.Items[i];
                    // Array.IndexOf scans the whole mapping for each list item using Equals, so
                    // 200 tasks and 10 saved IDs make up to 2,000 comparisons. Saved IDs that
                    // match no item in the list are simply ignored.
                    chosenTasks.SetItemChecked(i, (Array.IndexOf(taskCheckMapping, taskInList.TaskId) >= 0));
                }
            }

            // Set even when the mapping is empty, so later visits leave the user's checks alone
            // until Cancel clears the flag.
            taskCheckMappingOk = true;
        }

        /// <summary>
        /// Stores the checked task IDs and marks the list as in sync, so the next visit keeps the
        /// current checks as they are.
        /// </summary>
        private void btnOk_Click(object sender, System.EventArgs e)
        {
            // The list is read before returning, so the count that ReturnToPageGeneral shows is
            // the one just confirmed.
            GetCurrentTaskMapping();
            taskCheckMappingOk = true;
            ReturnToPageGeneral();
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // taskCheckMapping is left as it was. The caption and the next visit's checks
            // therefore come from the last OK, or from the saved settings.
            taskCheckMappingOk = false;
            ReturnToPageGeneral();
        }

        /// <summary>
        /// With zero tasks checked this falls back to "All", because exporting "Selected" with an
        /// empty selection has nothing to export.
        /// </summary>
        private void ReturnToPageGeneral()
        {
            // Counts the confirmed mapping, not the list's current checks. After a Cancel the
            // caption still shows the earlier selection.
            int numberOfTasks = (taskCheckMapping != null ? taskCheckMapping.Length : 0);

            UpdateNumberOfSelectedTasks(numberOfTasks);
            if (numberOfTasks == 0)
            {
                rgb2All.Checked = true;
            }

            GotoPageGeneral();
        }

        private void UpdateNumberOfSelectedTasks(int numberOfTasks )
        {
            // A count of zero or less restores the plain caption.
            if (numberOfTasks > 0)
            {
                // For example, a caption of "Selected" with 3 tasks becomes "Selected (3)".
                rgb2Selected.Text = selectedTasksOryginalString + string.Format(" ({0})", numberOfTasks);
                return;
            }
            rgb2Selected.Text = selectedTasksOryginalString;
        }

        /// <summary>
        /// A null mapping stands for "nothing checked". Every reader treats null and length 0 the
        /// same way.
        /// </summary>
        private void GetCurrentTaskMapping()
        {
            if (chosenTasks.CheckedItems.Count == 0)
            {
                taskCheckMapping = null;
                return;
            }

            // CheckedItems follows the list order, so the IDs are stored in the same depth-first
            // order as the list.
            taskCheckMapping = new RaldalorInt[chosenTasks.CheckedItems.Count];
            for (int i = 0; i < chosenTasks.CheckedItems.Count; i++)
            {
                taskCheckMapping[i] = ((TaskInTaskList)chosenTasks.CheckedItems[i]).TaskId;
            }
        }
        
        private void btnClose_Click( object sender, System.EventArgs e )
		{
			// Close dialog
			this.DialogResult = DialogResult.Cancel;
			// The result is Cancel even after a successful export, because Finish neither closes
			// the dialog nor sets DialogResult.
			this.Close();
		}

        private void btnFinish_Click(object sender, System.EventArgs e)
        {
            OnFinishClicked();
        }

        /// <summary>
        /// Runs the export: validates the hours-per-day field, copies the page state into the
        /// settings, saves them, asks for the target file, saves again and runs the export as a
        /// tracked operation. Validation comes first because GatherSettingsFromPageGeneral parses
        /// cmb5Hours with int.Parse and would throw on text that is not a number.
        /// </summary>
        private void OnFinishClicked()
        {
            // When validation fails, the method returns before any setting is changed or saved.
            if (!UiValidator.ExportHoursToDayConversion(exportErrorProvider, cmb5Hours))
            {
                return;
            }

            // Every general-page value is copied into expSett here, before anything is saved or
            // exported.
            GatherSettingsFromPageGeneral();

            if (expSett.exportedTasks == StxExportedTasks.Selected)
            {
                // When Selected is chosen this relies on taskCheckMapping being non-null.
                // ReturnToPageGeneral switches back to All when no task is checked, which is what
                // keeps the two in step.
                expSett.taskSelection = (RaldalorInt[])taskCheckMapping.Clone();
            }

            
            // The settings are saved before the file dialog so the choices are kept even if the
            // user cancels there. They are saved again after it in case the dialog changed them.
            SaveExportToConfiguration();

            string exportFile;
            if (!DialogBoxCenter.StandardDialog(new ExportActivitiesOFG(), out exportFile))
            {
                return;
            }

            SaveExportToConfiguration();

            // The columns are derived from expSett after gathering, so they follow the options as
            // they stood when Finish was pressed.
            ExportColumns expColumns = DetermineExportColumns();

            // ExecuteOperation receives a delegate and decides from its boolean result whether to
            // show the message.
            ExportDataOp edo = new ExportDataOp(this, expSett, exportFile, expColumns);
            // The success message appears only when the operation reports success. A failed or
            // cancelled export leaves the dialog open with no message.
            if (StandardOperations.ExecuteOperation(delegate() {return edo.Execute();}))
            {
                // The message is formatted with the chosen file path.
                DialogBoxCenter.TextInfo(string.Format(ExportWizardResx.ExportSuccessful, exportFile));
            }
        }

        private void GatherSettingsFromPageGeneral()
        {
            expSett.exportedTasks    = GetTaskSelection();
            expSett.exportedWorkItems      = GetWorkItemsSelection();
            
            expSett.exportNumberOfSessions = chk3ExportSessions.Checked;
            expSett.exportComments         = chk3ExportComments.Checked;
            
            // The time of day is dropped, so the stored period covers whole days.
            expSett.SetExportPeriod(GetExportPeriod(), dtp6From.Value.Date, dtp6To.Value.Date);

            expSett.exportedDurationFmt = GetDurationFmtSelection();
            expSett.durationUseSeconds  = chk5UseSeconds.Checked;
            expSett.durationUseDays     = chk5UseDays.Checked;
            // This parse is reached only after UiValidator has accepted cmb5Hours in
            // OnFinishClicked.
            expSett.durationDayLength = int.Parse(cmb5Hours.Text);
            
            expSett.exportedOutputFmt  = GetOutputFormattingSelection();
            expSett.exportHeaderRow    = chk4HeaderRow.Checked;
        }

        /// <summary>
        /// With no predefined period selected the dates count as a custom range.
        /// </summary>
        private ExportPeriod GetExportPeriod()
        {
            // SelectedItem is null when SelectedIndex is -1, and the as cast also gives null for
            // any item that is not a PredefinedPeriod.
            PredefinedPeriod selectedItem = cmbPredefinedPeriods.SelectedItem as PredefinedPeriod;
            if (selectedItem == null)
            {
                return ExportPeriod.Custom;
            }
            return selectedItem.Code;
        }

        private StxExportedTasks GetTaskSelection()
        {
            // Anything other than All counts as Selected, so unlike the other getters this one
            // never throws, even when both buttons are clear.
            if (rgb2All.Checked)
            {
                return StxExportedTasks.All;
            }
            return StxExportedTasks.Selected;
        }

        private StxExportedWorkItems GetWorkItemsSelection()
        {
            // The getters below check their buttons in turn and throw if none is checked.
            // GatherSettingsFromPageGeneral then stops part-way, and the fields already written,
            // such as exportedTasks, keep their new values.
            if (rbg3Summary.Checked)
            {
                return StxExportedWorkItems.Summary;
            }
            if(rbg3Individual.Checked)
            {
                return StxExportedWorkItems.Individual;
            }

            // Reached only if neither radio button in the group is checked.
            throw new InvalidOperationException("Cannot determine status of work items selection");
        }

        private StxExportedDurationFormatting GetDurationFmtSelection()
        {
            if (rbg5Hours.Checked)
            {
                return StxExportedDurationFormatting.Hours;
            }
            if (rbg5Minutes.Checked)
            {
                return StxExportedDurationFormatting.Minutes;
            }
            if (rbg5Readable.Checked)
            {
                return StxExportedDurationFormatting.Readable;
            }

            throw new InvalidOperationException("Cannot determine status of duration formatting");
        }

        private StxExportedOutputFormatting GetOutputFormattingSelection()
        {
            if (rbg4Comma.Checked)
            {
                return StxExportedOutputFormatting.separatorComma;
            }
            if (rbg4Semicolon.Checked)
            {
                return StxExportedOutputFormatting.separatorSemicolon;
            }

            throw new InvalidOperationException("Cannot determine status of output formatting");
        }

        /// <summary>
        /// The task name is always a column. The rest depend on the work-item mode: summary adds
        /// total duration and an optional session count, while individual adds start, end and
        /// duration and an optional comment.
        /// </summary>
        private ExportColumns DetermineExportColumns()
        {
            // For example, Individual with comments yields TaskName, ActivityStart, ActivityEnd,
            // ActivityDuration and ActivityComment. Summary without sessions yields TaskName and
            // DurationSummary. Any other mode yields TaskName alone.
            ExportColumns expColumns = ExportColumns.TaskName;
            switch (expSett.exportedWorkItems)
            {
                case StxExportedWorkItems.Summary:
                    // Add summary duration column...
                    expColumns |= ExportColumns.DurationSummary;
                    // Add session count column, if required...
                    if (expSett.exportNumberOfSessions)
                    {
                        expColumns |= ExportColumns.SessionCount;
                    }
                    break;
                case StxExportedWorkItems.Individual:
                    // Add columns with start/end/duration...
                    expColumns |= ExportColumns.ActivityStart | ExportColumns.ActivityEnd | ExportColumns.ActivityDuration;
                    // Add comment column, if required...
                    if (expSett.exportComments)
                    {
                        expColumns |= ExportColumns.ActivityComment;
                    }
                    break;
            }

            return expColumns;
        }

        private void btnHelp_Click(object sender, System.EventArgs e)
		{
			// The topic depends on which panel is showing, so this button and btnHelpTasks share
			// one resolver.
			HelpCenter.ShowTopic( GetHelpId() );
		}

        private void btnHelpTasks_Click(object sender, System.EventArgs e)
        {
            HelpCenter.ShowTopic(GetHelpId());
        }
    
        private HelpCenterId GetHelpId()
        {
            // The choice rests only on panelPage1's visibility. While the tasks panel is shown,
            // panelPage1 is hidden, so F1 and both help buttons open the topic for the page on
            // screen.
            if (!panelPage1.Visible)
            {
                return HelpCenterId.DialogExportTaskSelection;
            }

            return HelpCenterId.DialogExportMainPage;
        }

        protected override void OnHelpRequested( HelpEventArgs hevent )
		{
			HelpCenter.ShowTopic( GetHelpId() );
			// Handled is set before the base call, which still raises the HelpRequested event for
			// any subscribers.
			hevent.Handled = true;

			base.OnHelpRequested( hevent );
		}

        internal void SaveExportToConfiguration()
        {
            // The whole settings object is serialized into one entry and written out at once.
            // RestoreFromSettings reads back the same entry.
            CoreCtx.Settings.LastExportSettings = CoreCtx.Serializer.Serialize(expSett);
            CoreCtx.Settings.SaveSettings();
        }

        private void RestoreFromSettings()
        {
            try
            {
                // Any failure to read the stored settings is swallowed, and expSett keeps whatever
                // values it held before, so a damaged or missing entry never stops the dialog from
                // opening.
                CoreCtx.Serializer.Deserialize(expSett, CoreCtx.Settings.LastExportSettings);
            }
            catch
            {
                // ignored
            }

            // Run after deserializing so the saved period is turned into concrete dates: a saved
            // predefined period (such as This month) is computed again for today.
            if (expSett.exportPeriod != ExportPeriod.Custom)
            {
                // The out arguments write the fresh range straight into expSett's fields,
                // replacing the saved dates. A Custom period keeps the dates it was saved with.
                ExportSettings.GetPredefinedDate(expSett.exportPeriod, out expSett.timePeriodFrom, out expSett.timePeriodTo);
            }
            // This acts only if the combo box already has a selected item. Otherwise it returns
            // without touching the pickers, which receive the restored dates later in
            // ApplySettingsForPageGeneral.
            PredefinedPeriodsSelectedIndexChanged();
            // Update number of tasks on page "General"...
            int numberOfTasks = (expSett.taskSelection != null ? expSett.taskSelection.Length : 0);
            // The count comes from the stored selection, because taskCheckMapping stays null until
            // the tasks page is first prepared.
            UpdateNumberOfSelectedTasks(numberOfTasks);
        }
	}
}
