/*
 * Connects WinForms input and output controls to a ViewStatistics so that statistics are queried
 * again whenever the user changes the selected task, the honor-quantum checkbox or either date
 * picker. Every such change calls QueryNewStatistics, which reads all four inputs at once and
 * passes them to viewStatistics.QueryStatistics. The StatisticsUpdated handler writes the results
 * into four text boxes. AttachOutputControls and AttachInputControls must both run, in either
 * order, before InitializeView, and only InitializeView subscribes to events. Disposal
 * unsubscribes them again.
 */
#region Using directives

using System.Windows.Forms;
using Soldetix.Raldalor;
using Soldetix.Raldalor.Types;
using CyroRo.Server;
using CyroRo.App.Views;

#endregion

namespace CyroRo.App.Adapters
{
	public sealed class AdapterStatistics
		: RaldalorQuasiDisposable
	{
		private ViewStatistics viewStatistics;

		private TextBox outSessionCntTask;
		private TextBox outSessionCntFamily;
		private TextBox outTotalTimeTask;
		private TextBox outTotalTimeFamily;

		private CheckBox inHonorQuantum;
		private DateTimePicker inDateFrom;
		private DateTimePicker inDateTo;
		private ITaskSelectionProviderEv inTsProvider;

		/// <summary>
		/// Set by the two Attach methods; InitializeView refuses to run until both are true.
		/// </summary>
		private bool outControlsInitialized;
		private bool inControlsInitialized;
		/// <summary>
		/// Shown in place of both the count and the duration when a scope has no sessions. It is
		/// not null-checked, so it may be null.
		/// </summary>
		private string noWorkText;

		internal AdapterStatistics(ViewStatistics viewStatistics)
		{
			this.viewStatistics = viewStatistics;
		}

		protected override void DisposeManaged()
		{
			DetachEventsOfControls();
			base.DisposeManaged();
		}

		private void DetachEventsOfControls()
		{
			// Input handlers are removed only when the input controls were attached, because
			// otherwise inTsProvider and the other input fields are still null and the -= would
			// throw.
			if (inControlsInitialized)
			{
				inTsProvider.SelectedTaskChanged -= inTsProvider_SelectedTaskChanged;
				inHonorQuantum.CheckedChanged -= inHonorQuantum_CheckedChanged;
				inDateFrom.ValueChanged -= inDateFrom_ValueChanged;
				inDateTo.ValueChanged -= inDateTo_ValueChanged;
			}
			viewStatistics.StatisticsUpdated -= viewStatistics_StatisticsUpdated;
		}

		// Access controls values
		
		private RaldalorDate ControlDateFrom
		{
			get
			{
				// An unchecked picker means that end of the range is open and is passed on as
				// RaldalorDate.Null.
				if (!inDateFrom.Checked)
				{
					return RaldalorDate.Null;
				}
				// Value.Date drops the time of day, so 14:30 on the chosen day is passed on as
				// midnight of that day.
				return inDateFrom.Value.Date;
			}
		}

		private RaldalorDate ControlDateTo
		{
			get
			{
				// Same rule as ControlDateFrom: an unchecked picker leaves this end of the range
				// open and gives RaldalorDate.Null.
				if (!inDateTo.Checked)
				{
					return RaldalorDate.Null;
				}
				return inDateTo.Value.Date;
			}
		}

		private bool ControlHonorQuantum
		{
			get
			{
				return inHonorQuantum.Checked;
			}
		}

		// Attach input/output controls

		public void AttachOutputControls(TextBox outSessionCntTask, TextBox outSessionCntFamily, TextBox outTotalTimeTask, TextBox outTotalTimeFamily, string noWorkText)
		{
			if (outSessionCntTask == null)
			{
				throw RaldalorAssert.ParameterIsNull("AdapterStatistics.AttachOutputControls", "outSessionCntTask");
			}
			if (outSessionCntFamily == null)
			{
				throw RaldalorAssert.ParameterIsNull("AdapterStatistics.AttachOutputControls", "outSessionCntFamily");
			}
			if (outTotalTimeTask == null)
			{
				throw RaldalorAssert.ParameterIsNull("AdapterStatistics.AttachOutputControls", "outTotalTimeTask");
			}
			if (outTotalTimeFamily == null)
			{
				throw RaldalorAssert.ParameterIsNull("AdapterStatistics.AttachOutputControls", "outTotalTimeFamily");
			}
			this.outSessionCntTask = outSessionCntTask;
			this.outSessionCntFamily = outSessionCntFamily;
			this.outTotalTimeTask = outTotalTimeTask;
			this.outTotalTimeFamily = outTotalTimeFamily;
			this.noWorkText = noWorkText;
			outControlsInitialized = true;
		}

		public void AttachInputControls(ITaskSelectionProviderEv taskSelectionProvider, CheckBox inHonorQuantum, DateTimePicker inDateFrom, DateTimePicker inDateTo)
		{
			if (taskSelectionProvider == null)
			{
				throw RaldalorAssert.ParameterIsNull("AdapterStatistics.AttachInputControls", "taskSelectionProvider");
			}
			if (inHonorQuantum == null)
			{
				throw RaldalorAssert.ParameterIsNull("AdapterStatistics.AttachInputControls", "inHonorQuantum");
			}
			if (inDateFrom == null)
			{
				throw RaldalorAssert.ParameterIsNull("AdapterStatistics.AttachInputControls", "inDateFrom");
			}
			if (inDateTo == null)
			{
				throw RaldalorAssert.ParameterIsNull("AdapterStatistics.AttachInputControls", "inDateTo");
			}
			this.inTsProvider = taskSelectionProvider;
			this.inHonorQuantum = inHonorQuantum;
			this.inDateFrom = inDateFrom;
			this.inDateTo = inDateTo;
			inControlsInitialized = true;
		}

		// Minor initialization

		public void InitializeView()
		{
			// Both Attach methods must have run first, because the handlers subscribed below
			// dereference every input and output field.
			if (!inControlsInitialized || !outControlsInitialized)
			{
				throw ExLocal.AdapterStatistics_ControlsNotInitialized();
			}
			// Attach events after controls initialization is complete
			inTsProvider.SelectedTaskChanged += inTsProvider_SelectedTaskChanged;
			inHonorQuantum.CheckedChanged += inHonorQuantum_CheckedChanged;
			inDateFrom.ValueChanged += inDateFrom_ValueChanged;
			inDateTo.ValueChanged += inDateTo_ValueChanged;
			// The StatisticsUpdated handler writes to the output boxes, so it is added only once
			// they are attached.
			viewStatistics.StatisticsUpdated += viewStatistics_StatisticsUpdated;
		}

		private void viewStatistics_StatisticsUpdated(DvStatistics stats)
		{
			// A zero count replaces both the count and the duration with noWorkText. For example,
			// SessionsLocal = 0 puts noWorkText in outSessionCntTask and outTotalTimeTask, and
			// DurationLocal is never formatted.
			if (stats.SessionsLocal > 0)
			{
				outSessionCntTask.Text = stats.SessionsLocal.ToString();
				outTotalTimeTask.Text = FormattingCenter.Duration.FormatForStatistics(stats.DurationLocal);
			}
			else
			{
				outSessionCntTask.Text = noWorkText;
				outTotalTimeTask.Text = noWorkText;
			}

			// The global figures fill the Family boxes by the same rule, independently of the
			// local ones.
			if (stats.SessionsGlobal > 0)
			{
				outSessionCntFamily.Text = stats.SessionsGlobal.ToString();
				outTotalTimeFamily.Text = FormattingCenter.Duration.FormatForStatistics(stats.DurationGlobal);
			}
			else
			{
				outSessionCntFamily.Text = noWorkText;
				outTotalTimeFamily.Text = noWorkText;
			}
		}

		/// <summary>
		/// The event arguments are ignored; QueryNewStatistics reads the current selection from
		/// inTsProvider itself.
		/// </summary>
		private void inTsProvider_SelectedTaskChanged(TaskSelectionType taskSelectionType, DtoTask taskSelection)
		{
			QueryNewStatistics();
		}

		private void inDateTo_ValueChanged(object sender, System.EventArgs e)
		{
			QueryNewStatistics();
		}

		private void inDateFrom_ValueChanged(object sender, System.EventArgs e)
		{
			QueryNewStatistics();
		}

		private void inHonorQuantum_CheckedChanged(object sender, System.EventArgs e)
		{
			QueryNewStatistics();
		}

		/// <summary>
		/// Every input handler lands here and sends the current values of all four inputs, so a
		/// change to one input queries again with the others as they stand. Nothing is written to
		/// the output boxes here; they change only in viewStatistics_StatisticsUpdated.
		/// </summary>
		private void QueryNewStatistics()
		{
			viewStatistics.QueryStatistics(inTsProvider.SelectedTask, ControlDateFrom, ControlDateTo, ControlHonorQuantum);
		}
	}
}
