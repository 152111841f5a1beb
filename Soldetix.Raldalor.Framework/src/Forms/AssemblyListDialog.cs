#region Using Directives

using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
#endregion

namespace Soldetix.Raldalor.Framework.Forms {
	/// <summary>
	/// Lists the assemblies loaded into the application, sorted by name, with their versions and
	/// the files they were loaded from.
	/// </summary>
	public class AssemblyListDialog : DialogBoxEx {
		private ListView lvAssemblies;
		private ColumnHeader clmName;
		private ColumnHeader clmVersion;
		private ColumnHeader clmLocation;

		public AssemblyListDialog() {
			InitializeComponent();
			FillList();
		}

		private void FillList() {
			lvAssemblies.BeginUpdate();
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies().OrderBy(a => a.GetName().Name, StringComparer.OrdinalIgnoreCase)) {
				AssemblyName name = assembly.GetName();
				ListViewItem lvi = new ListViewItem(name.Name);
				lvi.SubItems.Add(name.Version != null ? name.Version.ToString() : String.Empty);
				// Dynamic assemblies have no file.
				lvi.SubItems.Add(assembly.IsDynamic ? String.Empty : assembly.Location);
				lvAssemblies.Items.Add(lvi);
			}
			lvAssemblies.EndUpdate();
		}

		private void InitializeComponent() {
			lvAssemblies = new ListView();
			clmName = new ColumnHeader();
			clmVersion = new ColumnHeader();
			clmLocation = new ColumnHeader();
			SuspendLayout();
			// 
			// btnOk
			// 
			btnOk.Text = "Close";
			// 
			// lvAssemblies
			// 
			lvAssemblies.Columns.AddRange(new ColumnHeader[] { clmName, clmVersion, clmLocation });
			lvAssemblies.Dock = DockStyle.Fill;
			lvAssemblies.FullRowSelect = true;
			lvAssemblies.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			lvAssemblies.MultiSelect = false;
			lvAssemblies.Name = "lvAssemblies";
			lvAssemblies.TabIndex = 0;
			lvAssemblies.View = View.Details;
			// 
			// clmName
			// 
			clmName.Text = "Assembly";
			clmName.Width = 200;
			// 
			// clmVersion
			// 
			clmVersion.Text = "Version";
			clmVersion.Width = 90;
			// 
			// clmLocation
			// 
			clmLocation.Text = "File";
			clmLocation.Width = 300;
			// 
			// AssemblyListDialog
			// 
			CancelButtonVisible = false;
			// Without a visible Cancel button, Escape closes through OK.
			CancelButton = btnOk;
			ClientSize = new Size(620, 360);
			Controls.Add(lvAssemblies);
			// The list is docked last, so it fills the space above the button panel.
			Controls.SetChildIndex(lvAssemblies, 0);
			FormBorderStyle = FormBorderStyle.Sizable;
			MinimumSize = new Size(400, 250);
			Name = "AssemblyListDialog";
			Text = "Environment";
			ResumeLayout(false);
		}
	}
}
