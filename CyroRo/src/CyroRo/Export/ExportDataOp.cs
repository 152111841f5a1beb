/*
 * Writes the time recorded on tasks to a delimited text file. Execute opens the target file, and
 * ExecuteExport writes an optional header row and then walks the whole task tree. It skips tasks
 * outside the selection and hands each kept task and its path to the per-task overload. That
 * overload writes either one summary row per task or one row per work item. Every cell goes
 * through the AppendEx helpers, which share one StreamWriter and the separator chosen in the
 * constructor. If anything fails after the file is opened, the writer is closed, the partial file
 * is deleted and the exception is rethrown.
 */
using System;
using System.IO;
using System.Text;
using System.Resources;
using System.Windows.Forms;

using CyroRo.App.Extensions;

using CyroRo.Server;
using Soldetix.Raldalor;
using Soldetix.Raldalor.Types;
using Soldetix.Raldalor.Framework;

using CyroRo.App;
using CyroRo.App.Views;


namespace CyroRo.Export {
	internal class ExportDataOp {
		private Form				parentDialog;
		private ExportSettings		exportSettings;
		private String				exportFileName;
		private ExportColumns		exportColumns;

		private char				mSeparator;
		private ResourceManager		resourceManager;
		private StreamWriter		streamWriter;

		private DateTime			dateEffFrom;
		private DateTime			dateEffTo;

		internal ExportDataOp( Form parentDialog
							, ExportSettings exportSettings, String exportFileName
							, ExportColumns exportColumns
							) {
				this.parentDialog		= parentDialog;
				this.exportSettings		= exportSettings;
				this.exportFileName		= exportFileName;
				this.exportColumns		= exportColumns;

				this.resourceManager	= null;
				this.streamWriter		= null;

				// Only separatorComma gives a comma; every other format setting gives a semicolon.
				this.mSeparator			= exportSettings.exportedOutputFmt == StxExportedOutputFormatting.separatorComma
										? ','
										: ';';

				this.dateEffFrom		= exportSettings.timePeriodFrom.Date;
				// The end bound is exclusive and falls on the next midnight, so the whole last day
				// is counted. For example, a "to" of 5 March 14:00 becomes 6 March 00:00.
				this.dateEffTo			= exportSettings.timePeriodTo.Date.AddDays( 1 );
		}
		

		public IRaldalorErr Execute() {
			try {
				// The false argument overwrites any existing file instead of appending to it.
				this.streamWriter = new StreamWriter( this.exportFileName, false, Encoding.Default );
			}
			catch( IOException err ) {
				// A failure to open the file is returned as an error value, while failures after
				// this point are thrown.
				return ApplicationErr.CannotSaveExportFile( this.exportFileName, err );
			}

			try {
				this.ExecuteExport();

				this.streamWriter.Flush();
				this.streamWriter.Close();
				this.streamWriter	= null;
			}
			catch {
				this.streamWriter.Close();
				this.streamWriter	= null;

				File.Delete( this.exportFileName );
				throw;
			}

			return RaldalorErr.NoError;
		}

		private void ExecuteExport() {

			if( this.exportSettings.exportHeaderRow == true ) {
				this.ExportHeaderRow();
			}

			using( ViewGeneric vGeneric = ClientFactory.VGeneric() ) {
				TaskTreeIds treeIds = vGeneric.ExecuteQuery<TaskTreeIds>( delegate( ILogicTier logic ) {
							return logic.GetTaskTreeIds();
						} );

				foreach( RaldalorInt taskId in treeIds.GetFlatEnumerator() ) {

					// A task is exported when all tasks are requested or when its id is found in
					// taskSelection. If the selection is null and not all tasks are requested,
					// only the header can be written.
					if( this.exportSettings.exportedTasks == StxExportedTasks.All 
						|| ( this.exportSettings.taskSelection != null 
							&& Array.IndexOf( this.exportSettings.taskSelection, taskId ) != -1 ) 
					) {

						String taskPath = vGeneric.ExecuteQuery<String>( delegate( ILogicTier logic ) {
																return logic.GetTaskPath( taskId );
															} );
						
						this.ExecuteExport( taskId, taskPath );
					}
				}
			}
		}

		/// <summary>
		/// The column flags must be a subset of the set allowed for the chosen mode; any extra flag
		/// throws. TaskName and the duration are written whether or not their flags are set, and
		/// only the last column is optional.
		/// </summary>
		private void ExecuteExport( RaldalorInt taskId, String taskPath ) {
			if( this.exportSettings.exportedWorkItems == StxExportedWorkItems.Summary ) {

				ExportColumns expectedColumns = ExportColumns.TaskName
												| ExportColumns.DurationSummary
												| ExportColumns.SessionCount
												;
				// For example, ActivityStart in summary mode leaves a bit outside expectedColumns,
				// so the masked value differs and the method throws.
				if( ( this.exportColumns & expectedColumns ) != this.exportColumns ) {
					throw new ApplicationException( "ExportDataOp.ExecuteExport :: Invalid ExportColumns - 004" );
				}

				WorkItemsProcessor wiProcessor = new WorkItemsProcessor( this.exportSettings );
				wiProcessor.SetupForTask( taskId );

				// Tasks with no sessions produce no summary row.
				if( wiProcessor.GetSessionCount() > 0 ) {
					this.AppendEx( taskPath );
					this.AppendExSeparator();

					this.AppendExDuration( wiProcessor.GetTotalDuration() );

					if( ( this.exportColumns & ExportColumns.SessionCount ) != 0 ) {
						this.AppendExSeparator();
						this.AppendEx( wiProcessor.GetSessionCount() );
					}

					this.AppendExLine();
				}

			}
			else {

				ExportColumns expectedColumns = ExportColumns.TaskName 
											| ExportColumns.ActivityStart
											| ExportColumns.ActivityEnd
											| ExportColumns.ActivityDuration
											| ExportColumns.ActivityComment
											;
				if( ( this.exportColumns & expectedColumns ) != this.exportColumns ) {
					throw new ApplicationException( "ExportDataOp.ExecuteExport :: Invalid ExportColumns - 006" );
				}


				WorkItemsProcessor wiProcessor = new WorkItemsProcessor( this.exportSettings );
				wiProcessor.SetupForTask( taskId );

				IFormatProvider dtProvider = FormattingCenter.Date.FormatProvider();

				foreach( DtoWorkItem wi in wiProcessor.GetWorkItems() ) {
					this.AppendEx( taskPath );
					this.AppendExSeparator();

					this.AppendEx( wi.Started, dtProvider );
					this.AppendExSeparator();
					this.AppendEx( wi.Finished, dtProvider );
					this.AppendExSeparator();

					// The duration is computed against the day window set up in the constructor.
					this.AppendExDuration( wi.DurationQuant( this.dateEffFrom, this.dateEffTo ) );

					if( ( this.exportColumns & ExportColumns.ActivityComment ) != 0 ) {
						this.AppendExSeparator();
						this.AppendEx( wi.Description.ValueNative );
					}

					this.AppendExLine();
				}
			}
		}

		/// <summary>
		/// Headers are tried in the same order the row columns are written, and only for flags that
		/// are set.
		/// </summary>
		private void ExportHeaderRow() {
			ExportColumns expColumns = this.exportColumns;

			this.ExportHeaderRowName( ref expColumns, ExportColumns.TaskName );
			this.ExportHeaderRowName( ref expColumns, ExportColumns.DurationSummary );
			this.ExportHeaderRowName( ref expColumns, ExportColumns.SessionCount );

			this.ExportHeaderRowName( ref expColumns, ExportColumns.ActivityStart );
			this.ExportHeaderRowName( ref expColumns, ExportColumns.ActivityEnd );
			this.ExportHeaderRowName( ref expColumns, ExportColumns.ActivityDuration );
			this.ExportHeaderRowName( ref expColumns, ExportColumns.ActivityComment );

			this.AppendExLine();
		}

		private void AppendExLine() {
			this.streamWriter.WriteLine();
		}
		private void AppendExSeparator() {
			this.streamWriter.Write( this.mSeparator );
		}
		
		private void AppendEx( string contents ) {
			this.streamWriter.Write( Quote( contents ) );
		}
		
		private void AppendEx( RaldalorDate dateTime, IFormatProvider dtProvider ) {
			this.AppendEx( dateTime.ValueNative.ToString( dtProvider ) );
		}

		/// <summary>
		/// Hours and Minutes write fractional totals in the current culture; 90 minutes gives "1.5"
		/// or "90". The other format folds days into hours and can split them again into working
		/// days. For example, 1 day 3 h 5 m becomes 27 h; with durationUseDays and a day length of
		/// 8 it becomes "3d 3h 5m".
		/// </summary>
		private void AppendExDuration( TimeSpan ts ) {
			if( this.exportSettings.exportedDurationFmt == StxExportedDurationFormatting.Hours ) {
				this.AppendEx( ts.TotalHours.ToString() );
			}
			else if( this.exportSettings.exportedDurationFmt == StxExportedDurationFormatting.Minutes ) {
				this.AppendEx( ts.TotalMinutes.ToString() );
			}
			else {
				// fmt = StxExportedDurationFormatting.HoursMinutesSeconds
				int hours = ( ts.Days * 24 ) + ts.Hours;
				int minutes = ts.Minutes;
				int seconds = ts.Seconds;

				StringBuilder sbDuration = new StringBuilder( 30 );

				if( this.exportSettings.durationUseDays == true ) {
					int resDays = hours / this.exportSettings.durationDayLength;
					hours -= resDays * this.exportSettings.durationDayLength;

					if( resDays > 0 ) {
						sbDuration.AppendFormat( "{0}d ", resDays );
					}
				}

				sbDuration.AppendFormat( "{0}h {1}m", hours, minutes );

				if( this.exportSettings.durationUseSeconds == true ) {
					sbDuration.AppendFormat( " {0}s", seconds );
				}

				this.AppendEx( sbDuration.ToString() );
			}
		}

		/// <summary>
		/// Numbers are written without quotes, unlike strings.
		/// </summary>
		private void AppendEx( int number ) {
			this.streamWriter.Write( number.ToString() );
		}

		private string Quote( string src ) {
			// Wraps the value in double quotes and doubles any embedded quote, so a"b becomes
			// "a""b".
			return String.Format( "\"{0}\"", src.Replace( "\"", "\"\"" ) );
		}


		/// <summary>
		/// Created on first use and then reused, keyed on this class's type.
		/// </summary>
		private ResourceManager GetResManager() {
			if( this.resourceManager == null ) {
				this.resourceManager = new ResourceManager( this.GetType() );
			}

			return this.resourceManager;
		}

		private String GetRowHeaderName( ExportColumns exportedColumn ) {
			// The resource key is "Column_" plus the enum name, for example "Column_TaskName". A
			// missing or empty entry throws.
			String resId = "Column_" + exportedColumn.ToString();

			String name = this.GetResManager().GetString( resId );
			if( String.IsNullOrEmpty( name ) == true ) {
				throw new System.ApplicationException( "Column name for header row not found" );
			}

			return name;
		}

		/// <summary>
		/// Clears each written bit from the caller's copy, so a separator follows only while
		/// further columns remain. With TaskName|SessionCount, TaskName is followed by a separator
		/// but SessionCount is not.
		/// </summary>
		private void ExportHeaderRowName( ref ExportColumns exportColumns, ExportColumns exportMask ) {
			if( ( exportColumns & exportMask ) != 0 ) {
				exportColumns &= ~exportMask;
				this.AppendEx( this.GetRowHeaderName( exportMask ) );
				if( exportColumns != 0 ) {
					this.AppendExSeparator();
				}
			}
		}
	}
}
