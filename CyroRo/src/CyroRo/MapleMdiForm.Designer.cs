namespace CyroRo
{
    partial class MapleMdiForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
// ReSharper disable CSharpWarnings::CS1591

            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MapleMdiForm));
            this.mainMenuStrip = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newDatabaseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openDatabaseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.closeDatabaseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sepFileRecent = new System.Windows.Forms.ToolStripSeparator();
            this.mnFileRecent = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.databasesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.databaseConverterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolbarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusBarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cyroRoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.taskControllerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tasksToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.workItemsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tasksToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.workItemsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.windowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cascadeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tileHorizontallyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tileVerticallyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.arrangeIconsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cyroRoHelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpContentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.cyroRoOnTheWebToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.checkForUpdatesStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.environmentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.licenseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutCyroRoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.appStatusBar = new System.Windows.Forms.StatusStrip();
            this.statusBarFiller = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusBarDatabase = new System.Windows.Forms.ToolStripStatusLabel();
            this.appToolbar = new System.Windows.Forms.ToolStrip();
            this.tbbJobPad = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.tbbTasks = new System.Windows.Forms.ToolStripButton();
            this.tbbWorkItems = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.tbbHelpContents = new System.Windows.Forms.ToolStripButton();
            this.mainMenuStrip.SuspendLayout();
            this.appStatusBar.SuspendLayout();
            this.appToolbar.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenuStrip
            // 
            this.mainMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.cyroRoToolStripMenuItem,
            this.tasksToolStripMenuItem1,
            this.workItemsToolStripMenuItem1,
            this.windowToolStripMenuItem,
            this.helpToolStripMenuItem});
            resources.ApplyResources(this.mainMenuStrip, "mainMenuStrip");
            this.mainMenuStrip.MdiWindowListItem = this.windowToolStripMenuItem;
            this.mainMenuStrip.Name = "mainMenuStrip";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newDatabaseToolStripMenuItem,
            this.openDatabaseToolStripMenuItem,
            this.toolStripSeparator9,
            this.closeDatabaseToolStripMenuItem,
            this.sepFileRecent,
            this.mnFileRecent,
            this.toolStripSeparator8,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.fileToolStripMenuItem.MergeIndex = 100;
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            this.fileToolStripMenuItem.DropDownOpening += new System.EventHandler(this.menuTopFile_Popup);
            // 
            // newDatabaseToolStripMenuItem
            // 
            this.newDatabaseToolStripMenuItem.Name = "newDatabaseToolStripMenuItem";
            resources.ApplyResources(this.newDatabaseToolStripMenuItem, "newDatabaseToolStripMenuItem");
            this.newDatabaseToolStripMenuItem.Click += new System.EventHandler(this.mnFileNewDb_Click);
            // 
            // openDatabaseToolStripMenuItem
            // 
            this.openDatabaseToolStripMenuItem.Name = "openDatabaseToolStripMenuItem";
            resources.ApplyResources(this.openDatabaseToolStripMenuItem, "openDatabaseToolStripMenuItem");
            this.openDatabaseToolStripMenuItem.Click += new System.EventHandler(this.mnFileOpenDb_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
            // 
            // closeDatabaseToolStripMenuItem
            // 
            this.closeDatabaseToolStripMenuItem.Name = "closeDatabaseToolStripMenuItem";
            resources.ApplyResources(this.closeDatabaseToolStripMenuItem, "closeDatabaseToolStripMenuItem");
            this.closeDatabaseToolStripMenuItem.Click += new System.EventHandler(this.mnFileCloseDb_Click);
            // 
            // sepFileRecent
            // 
            this.sepFileRecent.Name = "sepFileRecent";
            resources.ApplyResources(this.sepFileRecent, "sepFileRecent");
            // 
            // mnFileRecent
            // 
            this.mnFileRecent.Name = "mnFileRecent";
            resources.ApplyResources(this.mnFileRecent, "mnFileRecent");
            this.mnFileRecent.DropDownOpening += new System.EventHandler(this.mnFileRecent_Popup);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.settingsToolStripMenuItem,
            this.databasesToolStripMenuItem,
            this.databaseConverterToolStripMenuItem});
            this.editToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.editToolStripMenuItem.MergeIndex = 200;
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            resources.ApplyResources(this.editToolStripMenuItem, "editToolStripMenuItem");
            // 
            // settingsToolStripMenuItem
            // 
            resources.ApplyResources(this.settingsToolStripMenuItem, "settingsToolStripMenuItem");
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Click += new System.EventHandler(this.settingsToolStripMenuItem_Click);
            // 
            // databasesToolStripMenuItem
            // 
            resources.ApplyResources(this.databasesToolStripMenuItem, "databasesToolStripMenuItem");
            this.databasesToolStripMenuItem.Name = "databasesToolStripMenuItem";
            // 
            // databaseConverterToolStripMenuItem
            // 
            resources.ApplyResources(this.databaseConverterToolStripMenuItem, "databaseConverterToolStripMenuItem");
            this.databaseConverterToolStripMenuItem.Name = "databaseConverterToolStripMenuItem";
            this.databaseConverterToolStripMenuItem.Click += new System.EventHandler(this.databaseConverterToolStripMenuItem_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolbarToolStripMenuItem,
            this.statusBarToolStripMenuItem});
            this.viewToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.viewToolStripMenuItem.MergeIndex = 300;
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            resources.ApplyResources(this.viewToolStripMenuItem, "viewToolStripMenuItem");
            this.viewToolStripMenuItem.DropDownOpening += new System.EventHandler(this.viewToolStripMenuItem_DropDownOpening);
            // 
            // toolbarToolStripMenuItem
            // 
            this.toolbarToolStripMenuItem.Name = "toolbarToolStripMenuItem";
            resources.ApplyResources(this.toolbarToolStripMenuItem, "toolbarToolStripMenuItem");
            this.toolbarToolStripMenuItem.Click += new System.EventHandler(this.toolbarToolStripMenuItem_Click);
            // 
            // statusBarToolStripMenuItem
            // 
            this.statusBarToolStripMenuItem.Name = "statusBarToolStripMenuItem";
            resources.ApplyResources(this.statusBarToolStripMenuItem, "statusBarToolStripMenuItem");
            this.statusBarToolStripMenuItem.Click += new System.EventHandler(this.statusBarToolStripMenuItem_Click);
            // 
            // cyroRoToolStripMenuItem
            // 
            this.cyroRoToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.taskControllerToolStripMenuItem,
            this.toolStripSeparator3,
            this.tasksToolStripMenuItem,
            this.workItemsToolStripMenuItem,
            this.toolStripSeparator4,
            this.exportToolStripMenuItem});
            this.cyroRoToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.cyroRoToolStripMenuItem.MergeIndex = 400;
            this.cyroRoToolStripMenuItem.Name = "cyroRoToolStripMenuItem";
            resources.ApplyResources(this.cyroRoToolStripMenuItem, "cyroRoToolStripMenuItem");
            this.cyroRoToolStripMenuItem.DropDownOpening += new System.EventHandler(this.cyroRoToolStripMenuItem_DropDownOpening);
            // 
            // taskControllerToolStripMenuItem
            // 
            resources.ApplyResources(this.taskControllerToolStripMenuItem, "taskControllerToolStripMenuItem");
            this.taskControllerToolStripMenuItem.Name = "taskControllerToolStripMenuItem";
            this.taskControllerToolStripMenuItem.Click += new System.EventHandler(this.taskControllerToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // tasksToolStripMenuItem
            // 
            resources.ApplyResources(this.tasksToolStripMenuItem, "tasksToolStripMenuItem");
            this.tasksToolStripMenuItem.Name = "tasksToolStripMenuItem";
            this.tasksToolStripMenuItem.Click += new System.EventHandler(this.tasksToolStripMenuItem_Click);
            // 
            // workItemsToolStripMenuItem
            // 
            resources.ApplyResources(this.workItemsToolStripMenuItem, "workItemsToolStripMenuItem");
            this.workItemsToolStripMenuItem.Name = "workItemsToolStripMenuItem";
            this.workItemsToolStripMenuItem.Click += new System.EventHandler(this.workItemsToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // exportToolStripMenuItem
            // 
            this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
            resources.ApplyResources(this.exportToolStripMenuItem, "exportToolStripMenuItem");
            this.exportToolStripMenuItem.Click += new System.EventHandler(this.exportToolStripMenuItem_Click);
            // 
            // tasksToolStripMenuItem1
            // 
            this.tasksToolStripMenuItem1.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.tasksToolStripMenuItem1.MergeIndex = 500;
            this.tasksToolStripMenuItem1.Name = "tasksToolStripMenuItem1";
            resources.ApplyResources(this.tasksToolStripMenuItem1, "tasksToolStripMenuItem1");
            // 
            // workItemsToolStripMenuItem1
            // 
            this.workItemsToolStripMenuItem1.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.workItemsToolStripMenuItem1.MergeIndex = 600;
            this.workItemsToolStripMenuItem1.Name = "workItemsToolStripMenuItem1";
            resources.ApplyResources(this.workItemsToolStripMenuItem1, "workItemsToolStripMenuItem1");
            // 
            // windowToolStripMenuItem
            // 
            this.windowToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cascadeToolStripMenuItem,
            this.tileHorizontallyToolStripMenuItem,
            this.tileVerticallyToolStripMenuItem,
            this.arrangeIconsToolStripMenuItem});
            this.windowToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.windowToolStripMenuItem.MergeIndex = 700;
            this.windowToolStripMenuItem.Name = "windowToolStripMenuItem";
            resources.ApplyResources(this.windowToolStripMenuItem, "windowToolStripMenuItem");
            // 
            // cascadeToolStripMenuItem
            // 
            resources.ApplyResources(this.cascadeToolStripMenuItem, "cascadeToolStripMenuItem");
            this.cascadeToolStripMenuItem.Name = "cascadeToolStripMenuItem";
            this.cascadeToolStripMenuItem.Click += new System.EventHandler(this.cascadeToolStripMenuItem_Click);
            // 
            // tileHorizontallyToolStripMenuItem
            // 
            resources.ApplyResources(this.tileHorizontallyToolStripMenuItem, "tileHorizontallyToolStripMenuItem");
            this.tileHorizontallyToolStripMenuItem.Name = "tileHorizontallyToolStripMenuItem";
            this.tileHorizontallyToolStripMenuItem.Click += new System.EventHandler(this.tileHorizontallyToolStripMenuItem_Click);
            // 
            // tileVerticallyToolStripMenuItem
            // 
            resources.ApplyResources(this.tileVerticallyToolStripMenuItem, "tileVerticallyToolStripMenuItem");
            this.tileVerticallyToolStripMenuItem.Name = "tileVerticallyToolStripMenuItem";
            this.tileVerticallyToolStripMenuItem.Click += new System.EventHandler(this.tileVerticallyToolStripMenuItem_Click);
            // 
            // arrangeIconsToolStripMenuItem
            // 
            this.arrangeIconsToolStripMenuItem.Name = "arrangeIconsToolStripMenuItem";
            resources.ApplyResources(this.arrangeIconsToolStripMenuItem, "arrangeIconsToolStripMenuItem");
            this.arrangeIconsToolStripMenuItem.Click += new System.EventHandler(this.arrangeIconsToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cyroRoHelpToolStripMenuItem,
            this.helpContentsToolStripMenuItem,
            this.toolStripSeparator1,
            this.cyroRoOnTheWebToolStripMenuItem,
            this.checkForUpdatesStripMenuItem1,
            this.toolStripSeparator7,
            this.environmentToolStripMenuItem,
            this.licenseToolStripMenuItem,
            this.aboutCyroRoToolStripMenuItem});
            this.helpToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.MatchOnly;
            this.helpToolStripMenuItem.MergeIndex = 800;
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            // 
            // cyroRoHelpToolStripMenuItem
            // 
            resources.ApplyResources(this.cyroRoHelpToolStripMenuItem, "cyroRoHelpToolStripMenuItem");
            this.cyroRoHelpToolStripMenuItem.Name = "cyroRoHelpToolStripMenuItem";
            this.cyroRoHelpToolStripMenuItem.Click += new System.EventHandler(this.cyroRoHelpToolStripMenuItem_Click);
            // 
            // helpContentsToolStripMenuItem
            // 
            resources.ApplyResources(this.helpContentsToolStripMenuItem, "helpContentsToolStripMenuItem");
            this.helpContentsToolStripMenuItem.Name = "helpContentsToolStripMenuItem";
            this.helpContentsToolStripMenuItem.Click += new System.EventHandler(this.helpContentsToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // cyroRoOnTheWebToolStripMenuItem
            // 
            resources.ApplyResources(this.cyroRoOnTheWebToolStripMenuItem, "cyroRoOnTheWebToolStripMenuItem");
            this.cyroRoOnTheWebToolStripMenuItem.Name = "cyroRoOnTheWebToolStripMenuItem";
            this.cyroRoOnTheWebToolStripMenuItem.Click += new System.EventHandler(this.cyroRoOnTheWebToolStripMenuItem_Click);
            // 
            // checkForUpdatesStripMenuItem1
            // 
            this.checkForUpdatesStripMenuItem1.Name = "checkForUpdatesStripMenuItem1";
            resources.ApplyResources(this.checkForUpdatesStripMenuItem1, "checkForUpdatesStripMenuItem1");
            this.checkForUpdatesStripMenuItem1.Click += new System.EventHandler(this.checkForUpdatesStripMenuItem1_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // environmentToolStripMenuItem
            // 
            this.environmentToolStripMenuItem.Name = "environmentToolStripMenuItem";
            resources.ApplyResources(this.environmentToolStripMenuItem, "environmentToolStripMenuItem");
            this.environmentToolStripMenuItem.Click += new System.EventHandler(this.environmentToolStripMenuItem_Click);
            // 
            // licenseToolStripMenuItem
            // 
            this.licenseToolStripMenuItem.Name = "licenseToolStripMenuItem";
            resources.ApplyResources(this.licenseToolStripMenuItem, "licenseToolStripMenuItem");
            this.licenseToolStripMenuItem.Click += new System.EventHandler(this.licenseToolStripMenuItem_Click);
            // 
            // aboutCyroRoToolStripMenuItem
            // 
            resources.ApplyResources(this.aboutCyroRoToolStripMenuItem, "aboutCyroRoToolStripMenuItem");
            this.aboutCyroRoToolStripMenuItem.Name = "aboutCyroRoToolStripMenuItem";
            this.aboutCyroRoToolStripMenuItem.Click += new System.EventHandler(this.aboutCyroRoToolStripMenuItem_Click);
            // 
            // appStatusBar
            // 
            this.appStatusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusBarFiller,
            this.statusBarDatabase});
            resources.ApplyResources(this.appStatusBar, "appStatusBar");
            this.appStatusBar.Name = "appStatusBar";
            // 
            // statusBarFiller
            // 
            this.statusBarFiller.Name = "statusBarFiller";
            resources.ApplyResources(this.statusBarFiller, "statusBarFiller");
            this.statusBarFiller.Spring = true;
            // 
            // statusBarDatabase
            // 
            this.statusBarDatabase.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.statusBarDatabase.Name = "statusBarDatabase";
            this.statusBarDatabase.Padding = new System.Windows.Forms.Padding(0, 0, 20, 0);
            resources.ApplyResources(this.statusBarDatabase, "statusBarDatabase");
            // 
            // appToolbar
            // 
            this.appToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbbJobPad,
            this.toolStripSeparator5,
            this.tbbTasks,
            this.tbbWorkItems,
            this.toolStripSeparator6,
            this.tbbHelpContents});
            resources.ApplyResources(this.appToolbar, "appToolbar");
            this.appToolbar.Name = "appToolbar";
            // 
            // tbbJobPad
            // 
            this.tbbJobPad.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tbbJobPad, "tbbJobPad");
            this.tbbJobPad.Name = "tbbJobPad";
            this.tbbJobPad.Click += new System.EventHandler(this.tbbJobPad_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // tbbTasks
            // 
            this.tbbTasks.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tbbTasks, "tbbTasks");
            this.tbbTasks.Name = "tbbTasks";
            this.tbbTasks.Click += new System.EventHandler(this.tbbTasks_Click);
            // 
            // tbbWorkItems
            // 
            this.tbbWorkItems.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tbbWorkItems, "tbbWorkItems");
            this.tbbWorkItems.Name = "tbbWorkItems";
            this.tbbWorkItems.Click += new System.EventHandler(this.tbbWorkItems_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // tbbHelpContents
            // 
            this.tbbHelpContents.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tbbHelpContents, "tbbHelpContents");
            this.tbbHelpContents.Name = "tbbHelpContents";
            this.tbbHelpContents.Click += new System.EventHandler(this.tbbHelpContents_Click);
            // 
            // MapleMdiForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.appToolbar);
            this.Controls.Add(this.appStatusBar);
            this.Controls.Add(this.mainMenuStrip);
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.mainMenuStrip;
            this.Name = "MapleMdiForm";
            this.mainMenuStrip.ResumeLayout(false);
            this.mainMenuStrip.PerformLayout();
            this.appStatusBar.ResumeLayout(false);
            this.appStatusBar.PerformLayout();
            this.appToolbar.ResumeLayout(false);
            this.appToolbar.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

// ReSharper restore CSharpWarnings::CS1591
        }

        private System.Windows.Forms.MenuStrip mainMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cyroRoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem windowToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolbarToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem statusBarToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem databasesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cascadeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tileHorizontallyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tileVerticallyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem arrangeIconsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cyroRoHelpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpContentsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem cyroRoOnTheWebToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem environmentToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutCyroRoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem checkForUpdatesStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem taskControllerToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem tasksToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem workItemsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem exportToolStripMenuItem;
        private System.Windows.Forms.StatusStrip appStatusBar;
        private System.Windows.Forms.ToolStrip appToolbar;
        private System.Windows.Forms.ToolStripButton tbbJobPad;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton tbbTasks;
        private System.Windows.Forms.ToolStripButton tbbWorkItems;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripButton tbbHelpContents;
        private System.Windows.Forms.ToolStripStatusLabel statusBarDatabase;
        private System.Windows.Forms.ToolStripStatusLabel statusBarFiller;
        private System.Windows.Forms.ToolStripMenuItem tasksToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem workItemsToolStripMenuItem1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripMenuItem databaseConverterToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem newDatabaseToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem openDatabaseToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem closeDatabaseToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator sepFileRecent;
        private System.Windows.Forms.ToolStripMenuItem mnFileRecent;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem licenseToolStripMenuItem;

    }
}
