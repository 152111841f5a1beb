/*
 * Converts a database file from one of three older layouts into a newly created SQL Server Compact
 * file at the target version. OpenSourceDatabaseMdbOrSdf is a read-only probe that reports whether
 * a source needs conversion and can be converted. ConvertDatabase creates the target, reopens the
 * source, detects its version again and sends it to one of three per-version copy paths. Each path
 * copies tasks first, then work items, then the current job, and all three steps share one
 * TaskRemapper that turns source task ids into the ids the target assigns. Progress is raised
 * through the ConversionProgress event as each phase starts and as each row is written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Soldetix.Raldalor;
using Soldetix.Raldalor.Data;
using Soldetix.Raldalor.Types;
using m10 = CyroRo.Server.V10;
using m12 = CyroRo.Server.V12;
using m15 = CyroRo.Server.V15;

namespace CyroRo.Server
{
	/// <summary>
	/// Product Database Converter.
	/// Copies a database in vendor specific format to a database of Maple eXperience format.
	/// </summary>
	public sealed class DatabaseConverter
	{
		/// <summary>
		/// Version every conversion produces. A source whose VerId equals it needs no conversion,
		/// and one whose Ver is greater is refused.
		/// </summary>
		private static readonly DatabaseVer TargetVersion = DatabaseVer.V151;

		/// <summary>
		/// Lower-case extensions matched against a path to pick the engine: the first selects OLE
		/// DB, the second SQL Server Compact.
		/// </summary>
		private const string ExtMsAccess = ".mdb";
		private const string ExtMsSql    = ".sdf";

		private DatabaseConverter()
		{
		}

		/// <summary>
		/// Instances are made only here, and each instance keeps its own progress subscribers.
		/// </summary>
		public static DatabaseConverter MakeInstance()
		{
			return new DatabaseConverter();
		}

		/// <summary>
		/// Test the source database to see whether its version is supported for convertion.
		/// </summary>
		/// <param name="sourceDatabasePath">Source database location.</param>
		/// <param name="databaseVersion">Version of source database.</param>
		/// <returns>Source database can be converted error status.</returns>
		public IRaldalorErr OpenSourceDatabaseMdbOrSdf(string sourceDatabasePath, ref DatabaseVer databaseVersion)
		{
			RaldalorDatabase raldalorDatabase;
			
			// Opens the source read-only. On failure the error is returned and databaseVersion
			// keeps whatever value the caller passed in.
			IRaldalorErr error = OpenDatabaseFromFileLocation(sourceDatabasePath, DatabaseOpenMode.ReadOnly, out raldalorDatabase);

			if(error != null)
				return error;

			// The connection is closed as soon as the version is read, so the checks below work on
			// the value alone and nothing stays open.
			using(raldalorDatabase)
				databaseVersion = GetDatabaseVersion(raldalorDatabase);

			// A version that could not be read, parsed or recognised stops here, before any
			// comparison.
			if(databaseVersion.Ver == null)
				return ErrorFactory.UndeterminedVersion();
			
			// The checks run in a fixed order: equal to the target, newer than the target, then
			// absent from the convertible list. A target-version file stops at the first check,
			// anything above the target at the second, and any other version without a copy path
			// at the third.
			if(databaseVersion.VerId == TargetVersion.VerId)
				return ErrorFactory.NoConversionRequired();
			
			if(databaseVersion.Ver > TargetVersion.Ver)
				return ErrorFactory.SourceIsNewer();

			if(!CanConvertFromVersion(databaseVersion.VerId))
				return ErrorFactory.UnknownVersion();

			// Reached only when the open succeeded, so this returns the open call's success result
			// unchanged.
			return error;
		}

		/// <summary>
		/// Must list exactly the versions the private ConvertDatabase dispatches on. A version
		/// added here without a case there makes the dispatcher throw.
		/// </summary>
		private bool CanConvertFromVersion(DatabaseVerId versionId)
		{
			return versionId == DatabaseVerId.V10 ||
				   versionId == DatabaseVerId.V12 ||
				   versionId == DatabaseVerId.V15;
		}
		
		/// <summary>
		/// The out value stays null when the extension is unknown and is disposed when opening
		/// fails or throws, so the caller owns it only on success.
		/// </summary>
		private IRaldalorErr OpenDatabaseFromFileLocation(string sourceDatabasePath, DatabaseOpenMode openMode, out RaldalorDatabase raldalorDatabase)
		{
			raldalorDatabase = null;

			DatabaseEngineType databaseEngine;
			RaldalorDatabase.Specification databaseSpecification;

			// The file extension alone picks the engine, compared case-insensitively. The file is
			// opened in the caller's mode: read-only for a source, read/write for the target.
			switch(Path.GetExtension(sourceDatabasePath).ToLower())
			{
			case ExtMsAccess:
				databaseEngine          = DatabaseEngineType.EngineOleDb;
				databaseSpecification   = DatabaseFactory.GetSpecificationOleDb(sourceDatabasePath, openMode);
				break;
			case ExtMsSql:
				databaseEngine          = DatabaseEngineType.EngineSqlCompact;
				databaseSpecification   = DatabaseFactory.GetSpecificationSqlCompact(sourceDatabasePath, openMode);
				break;
			default:
				// A file name without an extension yields an empty string here and is reported as
				// it is.
				return ErrorFactory.UnknownDatabaseFileExtension(Path.GetExtension(sourceDatabasePath).ToLower());
			}

			// The engine instance exists from here on, so both failure paths below must dispose
			// it.
			raldalorDatabase = DatabaseFactory.GetDbInstance(databaseEngine);

			try
			{
				IRaldalorErr error = raldalorDatabase.OpenConnection(databaseSpecification);

				if(error != null)
				{
					Disposer.Dispose(ref raldalorDatabase);
					return error;
				}
				else
				{
					return RaldalorErr.NoError;
				}
			}
			catch
			{
				// Disposes before rethrowing so a failed open does not leave the engine instance
				// behind. The exception still reaches the caller.
				Disposer.Dispose(ref raldalorDatabase);
				throw;
			}
		}
		
		/// <summary>
		/// Reads the version from the schema. Compact files store it in DATABASE.DB_VERSION and OLE
		/// DB files in VERSION.VR_VERSION. An OLE DB file without VERSION but with PROJECTS, TASKS,
		/// ACTIVITIES and CURRENT is taken as V10.
		/// </summary>
		private DatabaseVer GetDatabaseVersion(RaldalorDatabase database)
		{
			try
            {
				if(database.EngineType == DatabaseEngineType.EngineSqlCompact)
				{
					return GetDatabaseVersion(database, "DATABASE", "DB_VERSION");
				}
				else
				{
					List<string> tableSchema = database.SchemaTableList();

					if(tableSchema.Contains("VERSION"))
					{
						return GetDatabaseVersion(database, "VERSION", "VR_VERSION");
					}
					else if(    tableSchema.Contains("PROJECTS")
							 && tableSchema.Contains("TASKS")
							 && tableSchema.Contains("ACTIVITIES")
							 && tableSchema.Contains("CURRENT"))
					{
						return DatabaseVer.V10;
					}
				}
            }
			catch
			{	}

			// Any exception while querying or parsing, and any schema matching none of the
			// patterns, yields VerNull instead of an error.
			return DatabaseVer.VerNull;
        }

		/// <summary>
		/// The query text is the V15 library's GetVersion template, with the table and column names
		/// filled in as format arguments 0 and 1. The scalar string must parse as System.Version
		/// (two to four dot-separated numbers); otherwise the constructor throws and the caller's
		/// catch turns that into VerNull.
		/// </summary>
		private DatabaseVer GetDatabaseVersion(RaldalorDatabase database, string tableName, string columnName)
		{
			using(IRaldalorCommand command = database.CreateCommand(
				string.Format(DatabaseLayerCore.LoadCommand<V15.Library.QueryName>(V15.Library.QueryName.GetVersion), tableName, columnName)))
			{
				return new DatabaseVer(new Version(command.ExecuteScalarStr()));
			}
		}

		/// <summary>
		/// Convert database to the current version.
		/// </summary>
		/// <param name="sourceDatabaseLocation">Source database location.</param>
		/// <param name="targetDatabaseLocation">Target database location.</param>
		/// <returns>Conversion status.</returns>
		public IRaldalorErr ConvertDatabase(string sourceDatabaseLocation, string targetDatabaseLocation)
		{
			// Progress starts in marquee mode before any file is touched.
			ReportProgress(DatabaseConverterResx.ProgressOpening);

			IRaldalorErr error = RaldalorErr.NoError;
			
			// The target file is created before the source is opened or its version is checked,
			// and each later failure returns at once with that file already created.
			error = DatabaseCreator.CreateSqlCompact(targetDatabaseLocation);
			if(error != null)
				return error;

			RaldalorDatabase raldalorSourceDatabase;
			error = OpenDatabaseFromFileLocation(sourceDatabaseLocation, DatabaseOpenMode.ReadOnly, out raldalorSourceDatabase);

			if(error != null)
				return error;

			using(raldalorSourceDatabase)
			{
				// Version detection is repeated here, so this method does not depend on an earlier
				// probe. Any version outside the three copy paths, including the target version,
				// is rejected.
				DatabaseVer sourceDatabaseVersion = GetDatabaseVersion(raldalorSourceDatabase);
				
				if(!CanConvertFromVersion(sourceDatabaseVersion.VerId))
					return ErrorFactory.CannotConvertFromVersion(sourceDatabaseVersion);
				
				RaldalorDatabase raldalorTargetDatabase;
				
				// The created target is opened read/write by the same extension rule as the
				// source.
				error = OpenDatabaseFromFileLocation(targetDatabaseLocation, DatabaseOpenMode.ReadWrite, out raldalorTargetDatabase);
				
				if(error != null)
					return error;

				// Both connections stay open for the whole copy and are disposed in reverse order,
				// on return or on an exception from the copy.
				using(raldalorTargetDatabase)
				{
					// Structure errors raised during the copy (missing parent, project or
					// referenced task) are not turned into an error value; they propagate to the
					// caller.
					ConvertDatabase(raldalorSourceDatabase, raldalorTargetDatabase, sourceDatabaseVersion.VerId);
				}
			}
			return error;
		}

		private void ConvertDatabase(RaldalorDatabase sourceDatabase, RaldalorDatabase targetDatabase, DatabaseVerId srcVersionId)
		{
			switch(srcVersionId)
			{
			case DatabaseVerId.V10:
				ConvertDatabaseFrom10(sourceDatabase, targetDatabase);
				break;
			
			case DatabaseVerId.V12:
				ConvertDatabaseFrom12(sourceDatabase, targetDatabase);
				break;

			case DatabaseVerId.V15:
				ConvertDatabaseFrom15(sourceDatabase, targetDatabase);
				break;

			default:
				// Reachable only if CanConvertFromVersion admits a version that has no case here.
				throw new ApplicationException(string.Format("Cannot convert database version {0}", srcVersionId));
			}
		}

		#region Feedback progress

		/// <summary>
		/// Backing delegate for ConversionProgress. Add and remove are serialized on the instance
		/// lock.
		/// </summary>
		private event EventHandler<ConversionProgressEventArgs> conversionProgressHandler;
		
		public event EventHandler<ConversionProgressEventArgs> ConversionProgress
		{
			add     { lock(this) { conversionProgressHandler += value; } }
			remove  { lock(this) { conversionProgressHandler -= value; } }
		}

		private void OnConversionProgress(ConversionProgressEventArgs args)
		{
			// Handlers run synchronously on the converting thread, so a slow or throwing handler
			// delays or aborts the conversion.
			if(conversionProgressHandler != null)
				conversionProgressHandler(this, args);
		}
		
		/// <summary>
		/// Starts a named phase of unknown length, with marquee on.
		/// </summary>
		private void ReportProgress(string operationName)
		{
			OnConversionProgress(new ConversionProgressEventArgs() { OperationName = operationName,
				                                                     Marquee       = true });
		}
		
		/// <summary>
		/// Sets the bar maximum for the current phase; one forward step per row follows.
		/// </summary>
		private void ReportProgress(int maxPosition)
		{
			OnConversionProgress(new ConversionProgressEventArgs() { SetMaxPosition = true,
				                                                     MaxPosition    = maxPosition });
		}
		
		/// <summary>
		/// Advances the bar by one unit.
		/// </summary>
		private void ReportProgress()
		{
			OnConversionProgress(new ConversionProgressEventArgs() { ForwardPosition = true });
		}
		
		/// <summary>
		/// Starts a named phase of known length. Work items use it because their count is queried
		/// before enumeration.
		/// </summary>
		private void ReportProgress(string operationName, int maxPosition)
		{
			OnConversionProgress(new ConversionProgressEventArgs() { OperationName = operationName,
				                                                     SetMaxPosition = true,
				                                                     MaxPosition   = maxPosition });
		}

		#endregion

		#region V10 handling

		/// <summary>
		/// Tasks are copied first because work items and the job look up target task ids that exist
		/// only after the tasks are written.
		/// </summary>
		private void ConvertDatabaseFrom10(RaldalorDatabase sourceDatabase, RaldalorDatabase targetDatabase)
		{
			ReportProgress(DatabaseConverterResx.ProgressTaskStructure);
			
			m10.DatabaseTier dbTierSourceV10 = m10.DatabaseTier.MakeInstance(sourceDatabase);
			m15.DatabaseLayer dbTierTargetV15 = m15.DatabaseLayer.MakeInstance(targetDatabase);
			
			TaskRemapper taskRemapper = new TaskRemapper();
			CopyTasks(dbTierSourceV10, dbTierTargetV15, taskRemapper);
			CopyWorkItems(dbTierSourceV10, dbTierTargetV15, taskRemapper);
			CopyCurrentJob(dbTierSourceV10, dbTierTargetV15, taskRemapper);
		}

		/// <summary>
		/// Projects are read only to name the root tasks; they are not copied as rows.
		/// </summary>
		private void CopyTasks(m10.DatabaseTier dbTierSource, m15.DatabaseLayer dbTierTarget, TaskRemapper taskRemapper)
		{
			List<m10.RecordProject> projectList = new List<m10.RecordProject>();
			List<m10.RecordTask> taskList = new List<m10.RecordTask>();
			
			dbTierSource.ProjectEnumerate(projectList);
			dbTierSource.TaskEnumerate(taskList);
			
			// Builds and checks the tree before anything is written, so a bad structure throws
			// while the target is still empty.
			taskRemapper.Initialize(projectList, taskList);
			
			ReportProgress(taskRemapper.TaskCount);
			
			// One running counter over the whole walk, not one per parent. Roots R1 (child C1,
			// grandchild G1) and R2 get orders 1, 2, 3 and 4.
			int taskOrder = 1;
			
			// Parents come before their children, so the parent lookup below already sees the
			// parent's new id. Roots have a null parent, which maps to null.
			foreach(TaskRemapper.TaskLink taskLink in taskRemapper.GetOrderedLinks())
			{
				m10.RecordTask recordTaskV10 = taskRemapper.GetRecordV10(taskLink.TaskIdOld);
				m15.RecordTask recordTaskV15 = new m15.RecordTask();
				
				// For a root this is the project name set during Initialize, not the task's own
				// name.
				recordTaskV15.TSK_NAME           = taskLink.Name;
				recordTaskV15.TSK_PARENT_ID      = taskRemapper.GetNewTaskId(taskLink.TaskIdParent);
				recordTaskV15.TSK_CREATED        = recordTaskV10.TSK_CREATED;
				recordTaskV15.TSK_DESCRIPTION    = recordTaskV10.TSK_DESCRIPTION;
				recordTaskV15.TSK_SHORTCUT       = recordTaskV10.TSK_QUICK_LINK;
				// Every copied task is written as a non-container.
				recordTaskV15.TSK_CONTAINER      = RaldalorBoolean.False;
				recordTaskV15.TSK_ORDER          = taskOrder++;
				
				dbTierTarget.TaskAdd(recordTaskV15);
				
				// Read after TaskAdd, which is relied on to fill TSK_ID. Child tasks and later
				// lookups use this value.
				taskLink.TaskIdNew = recordTaskV15.TSK_ID;
				
				ReportProgress();
			}
		}

		private void CopyWorkItems(m10.DatabaseTier dbTierSource, m15.DatabaseLayer dbTierTarget, TaskRemapper taskRemapper)
		{
			// Counted before enumeration so the bar has a maximum.
			int workItemCount = dbTierSource.WorkItemCount();
			
			ReportProgress(DatabaseConverterResx.ProgressWorkItems, workItemCount);
			
			foreach(m10.RecordActivity recordActV10 in dbTierSource.WorkItemEnumerate())
			{
				m15.RecordWorkItem recordWorkItemV15 = new m15.RecordWorkItem();
				
				recordWorkItemV15.ACT_STARTED      = recordActV10.ACT_DT_STARTED;
				recordWorkItemV15.ACT_FINISHED     = recordActV10.ACT_DT_FINISHED;
				recordWorkItemV15.ACT_DESCRIPTION  = recordActV10.ACT_DESCRIPTION;
				// A null task id stays null. An id with no source task throws and stops the copy,
				// with earlier rows already written.
				recordWorkItemV15.ACT_TSK_ID       = taskRemapper.GetNewTaskId(recordActV10.ACT_TSK_ID);
				
				dbTierTarget.WorkItemAdd(recordWorkItemV15);
				
				ReportProgress();
			}
		}

		private void CopyCurrentJob(m10.DatabaseTier dbTierSource, m15.DatabaseLayer dbTierTarget, TaskRemapper taskRemapper)
		{
			ReportProgress(DatabaseConverterResx.ProgressJob);
			
			m10.RecordCurrent recordCurrentV10 = dbTierSource.JobQuery();
			
			// If there is no current record, no job row is written.
			if(recordCurrentV10 == null)
				return;
			
			m15.RecordJob recordJobV15 = new m15.RecordJob();
				
			recordJobV15.JOB_STARTED      = recordCurrentV10.CURR_STARTED;
			recordJobV15.JOB_DESCRIPTION  = recordCurrentV10.CURR_DESCRIPTION;
			recordJobV15.JOB_TSK_ID       = taskRemapper.GetNewTaskId(recordCurrentV10.CURR_TSK_ID);
			
			dbTierTarget.JobAdd(recordJobV15);
		}

		#endregion

		#region V12 handling

		/// <summary>
		/// Same phase order as the V10 path, for the same reason.
		/// </summary>
		private void ConvertDatabaseFrom12(RaldalorDatabase sourceDatabase, RaldalorDatabase targetDatabase)
		{
			ReportProgress(DatabaseConverterResx.ProgressTaskStructure);
			
			m12.DatabaseTier dbTierSourceV12 = m12.DatabaseTier.MakeInstance(sourceDatabase);
			m15.DatabaseLayer dbTierTargetV15 = m15.DatabaseLayer.MakeInstance(targetDatabase);
			
			TaskRemapper taskRemapper = new TaskRemapper();
			CopyTasks(dbTierSourceV12, dbTierTargetV15, taskRemapper);
			CopyWorkItems(dbTierSourceV12, dbTierTargetV15, taskRemapper);
			CopyCurrentJob(dbTierSourceV12, dbTierTargetV15, taskRemapper);
		}

		/// <summary>
		/// Same as the V10 copy but without projects, so roots keep their own names.
		/// </summary>
		private void CopyTasks(m12.DatabaseTier dbTierSource, m15.DatabaseLayer dbTierTarget, TaskRemapper taskRemapper)
		{
			List<m12.RecordTask> taskList = new List<m12.RecordTask>();
			
			dbTierSource.TaskEnumerate(taskList);
			
			taskRemapper.Initialize(taskList);
			
			ReportProgress(taskRemapper.TaskCount);
			
			int taskOrder = 1;
			
			foreach(TaskRemapper.TaskLink taskLink in taskRemapper.GetOrderedLinks())
			{
				m12.RecordTask recordTaskV12 = taskRemapper.GetRecordV12(taskLink.TaskIdOld);
				m15.RecordTask recordTaskV15 = new m15.RecordTask();
				
				recordTaskV15.TSK_NAME           = taskLink.Name;
				recordTaskV15.TSK_PARENT_ID      = taskRemapper.GetNewTaskId(taskLink.TaskIdParent);
				recordTaskV15.TSK_CREATED        = recordTaskV12.TSK_CREATED;
				recordTaskV15.TSK_DESCRIPTION    = recordTaskV12.TSK_DESCRIPTION;
				// The source quick link becomes the target shortcut.
				recordTaskV15.TSK_SHORTCUT       = recordTaskV12.TSK_QUICK_LINK;
				recordTaskV15.TSK_CONTAINER      = RaldalorBoolean.False;
				recordTaskV15.TSK_ORDER          = taskOrder++;
				
				dbTierTarget.TaskAdd(recordTaskV15);
				
				taskLink.TaskIdNew = recordTaskV15.TSK_ID;
				
				ReportProgress();
			}
		}

		private void CopyWorkItems(m12.DatabaseTier dbTierSource, m15.DatabaseLayer dbTierTarget, TaskRemapper taskRemapper)
		{
			int workItemCount = dbTierSource.WorkItemCount();
			
			ReportProgress(DatabaseConverterResx.ProgressWorkItems, workItemCount);
			
			foreach(m12.RecordActivity recordWorkItemV12 in dbTierSource.WorkItemEnumerate())
			{
				m15.RecordWorkItem recordWorkItemV15 = new m15.RecordWorkItem();
				
				recordWorkItemV15.ACT_STARTED      = recordWorkItemV12.ACT_DT_STARTED;
				recordWorkItemV15.ACT_FINISHED     = recordWorkItemV12.ACT_DT_FINISHED;
				recordWorkItemV15.ACT_DESCRIPTION  = recordWorkItemV12.ACT_DESCRIPTION;
				recordWorkItemV15.ACT_TSK_ID       = taskRemapper.GetNewTaskId(recordWorkItemV12.ACT_TSK_ID);
				
				dbTierTarget.WorkItemAdd(recordWorkItemV15);

				ReportProgress();
			}
		}

		private void CopyCurrentJob(m12.DatabaseTier dbTierSource, m15.DatabaseLayer dbTierTarget, TaskRemapper taskRemapper)
		{
			ReportProgress(DatabaseConverterResx.ProgressJob);
			
			m12.RecordCurrentTask recordCurrentV12 = dbTierSource.JobQuery();
			
			if(recordCurrentV12 == null)
				return;
			
			m15.RecordJob recordJobV15 = new m15.RecordJob();
				
			recordJobV15.JOB_STARTED      = recordCurrentV12.CURR_STARTED;
			recordJobV15.JOB_DESCRIPTION  = recordCurrentV12.CURR_DESCRIPTION;
			recordJobV15.JOB_TSK_ID       = taskRemapper.GetNewTaskId(recordCurrentV12.CURR_TSK_ID);
			
			dbTierTarget.JobAdd(recordJobV15);
		}

		#endregion

		#region V15 handling

		/// <summary>
		/// Even a source in the V15 layout is rebuilt row by row rather than copied as a file.
		/// </summary>
		private void ConvertDatabaseFrom15(RaldalorDatabase sourceDatabase, RaldalorDatabase targetDatabase)
		{
			ReportProgress(DatabaseConverterResx.ProgressTaskStructure);
			
			m15.DatabaseLayer dbTierSourceV15 = m15.DatabaseLayer.MakeInstance(sourceDatabase);
			m15.DatabaseLayer dbTierTargetV15 = m15.DatabaseLayer.MakeInstance(targetDatabase);
			
			TaskRemapper taskRemapper = new TaskRemapper();
			CopyTasks(dbTierSourceV15, dbTierTargetV15, taskRemapper);
			CopyWorkItems(dbTierSourceV15, dbTierTargetV15, taskRemapper);
			CopyCurrentJob(dbTierSourceV15, dbTierTargetV15, taskRemapper);
		}

		/// <summary>
		/// Rows are rebuilt, so ids, parent ids and order are renumbered, and the source TSK_ORDER
		/// and TSK_CONTAINER are not carried over.
		/// </summary>
		private void CopyTasks(m15.DatabaseLayer dbTierSource, m15.DatabaseLayer dbTierTarget, TaskRemapper taskRemapper)
		{
			List<m15.RecordTask> taskList = new List<m15.RecordTask>();
			
			dbTierSource.TaskEnumerate(taskList);
			
			taskRemapper.Initialize(taskList);
			
			ReportProgress(taskRemapper.TaskCount);
			
			int taskOrder = 1;
			
			foreach(TaskRemapper.TaskLink taskLink in taskRemapper.GetOrderedLinks())
			{
				m15.RecordTask recordTaskV15src = taskRemapper.GetRecordV15(taskLink.TaskIdOld);
				m15.RecordTask recordTaskV15 = new m15.RecordTask();
				
				recordTaskV15.TSK_NAME           = taskLink.Name;
				recordTaskV15.TSK_PARENT_ID      = taskRemapper.GetNewTaskId(taskLink.TaskIdParent);
				recordTaskV15.TSK_CREATED        = recordTaskV15src.TSK_CREATED;
				recordTaskV15.TSK_DESCRIPTION    = recordTaskV15src.TSK_DESCRIPTION;
				recordTaskV15.TSK_SHORTCUT       = recordTaskV15src.TSK_SHORTCUT;
				recordTaskV15.TSK_CONTAINER      = RaldalorBoolean.False;
				recordTaskV15.TSK_ORDER          = taskOrder++;
				
				dbTierTarget.TaskAdd(recordTaskV15);
				
				taskLink.TaskIdNew = recordTaskV15.TSK_ID;
				
				ReportProgress();
			}
		}

		private void CopyWorkItems(m15.DatabaseLayer dbTierSource, m15.DatabaseLayer dbTierTarget, TaskRemapper taskRemapper)
		{
			int workItemCount = dbTierSource.WorkItemCount();
			
			ReportProgress(DatabaseConverterResx.ProgressWorkItems, workItemCount);
			
			foreach(m15.RecordWorkItem recordWorkItemV15src in dbTierSource.WorkItemEnumerateIter())
			{
				m15.RecordWorkItem recordWorkItemV15 = new m15.RecordWorkItem();
				
				recordWorkItemV15.ACT_STARTED      = recordWorkItemV15src.ACT_STARTED;
				recordWorkItemV15.ACT_FINISHED     = recordWorkItemV15src.ACT_FINISHED;
				recordWorkItemV15.ACT_DESCRIPTION  = recordWorkItemV15src.ACT_DESCRIPTION;
				recordWorkItemV15.ACT_TSK_ID       = taskRemapper.GetNewTaskId(recordWorkItemV15src.ACT_TSK_ID);
				
				dbTierTarget.WorkItemAdd(recordWorkItemV15);

				ReportProgress();
			}
		}

		private void CopyCurrentJob(m15.DatabaseLayer dbTierSource, m15.DatabaseLayer dbTierTarget, TaskRemapper taskRemapper)
		{
			ReportProgress(DatabaseConverterResx.ProgressJob);
			
			m15.RecordJob recordJobV15src = dbTierSource.JobQuery();
			
			if(recordJobV15src == null)
				return;
			
			m15.RecordJob recordJobV15 = new m15.RecordJob();
				
			recordJobV15.JOB_STARTED      = recordJobV15src.JOB_STARTED;
			recordJobV15.JOB_DESCRIPTION  = recordJobV15src.JOB_DESCRIPTION;
			recordJobV15.JOB_TSK_ID       = taskRemapper.GetNewTaskId(recordJobV15src.JOB_TSK_ID);
			
			dbTierTarget.JobAdd(recordJobV15);
		}

		#endregion

		#region Task Mapper

		/// <summary>
		/// Holds one source's task tree keyed by source id, yields it parents-first, and turns old
		/// ids into the new ids stored after each task is written. Each instance takes a single
		/// Initialize call; a second call re-adds the same ids and throws.
		/// </summary>
		sealed class TaskRemapper
		{
			/// <summary>
			/// links holds every source task by old id. roots holds tasks with a null parent, in
			/// links enumeration order.
			/// </summary>
			private Dictionary<RaldalorInt, TaskLink> links  = new Dictionary<RaldalorInt, TaskLink>();
			private List<TaskLink>                roots  = new List<TaskLink>();

			/// <summary>
			/// Only the map matching the Initialize overload that was used gets filled.
			/// </summary>
			private Dictionary<RaldalorInt, m10.RecordTask>  map10 = new Dictionary<RaldalorInt, m10.RecordTask>();
			private Dictionary<RaldalorInt, m12.RecordTask> map12 = new Dictionary<RaldalorInt, m12.RecordTask>();
			private Dictionary<RaldalorInt, m15.RecordTask> map15 = new Dictionary<RaldalorInt, m15.RecordTask>();

			internal sealed class TaskLink
			{
				internal RaldalorInt        TaskIdOld;
				/// <summary>
				/// Unset until CopyTasks writes the task.
				/// </summary>
				internal RaldalorInt        TaskIdNew;
				internal RaldalorString     Name;
				internal RaldalorInt        TaskIdParent;
				internal List<TaskLink> Children = new List<TaskLink>();
			}
			
			/// <summary>
			/// Counts every source task, and it is used as the bar maximum.
			/// </summary>
			internal int TaskCount
			{
				get { return links.Count; }
			}

			internal void Initialize(List<m10.RecordProject> projectList, List<m10.RecordTask> taskList)
			{
				foreach(m10.RecordTask recTask in taskList)
				{
					// Duplicate TSK_ID values make Dictionary.Add throw ArgumentException.
					map10.Add(recTask.TSK_ID, recTask);
					links.Add(recTask.TSK_ID, new TaskLink() { TaskIdOld      = recTask.TSK_ID,
						                                       TaskIdParent   = recTask.TSK_TSK_ID,
						                                       Name           = recTask.TSK_NAME });
				}

				OrganizeLinks();

				// Each project must match exactly one root task. Two projects with three root
				// tasks throws with (3, 2).
				if(projectList.Count != roots.Count)
					throw ExceptionFactory.Converter_TaskStr_InvNumOfRoots(roots.Count, projectList.Count);

				foreach(TaskLink linkRoot in roots)
				{
					m10.RecordTask rootTask = map10[linkRoot.TaskIdOld];

					// Looks up the root task's project id; a root whose project is not in the list
					// throws.
					m10.RecordProject rootProject = projectList.Find(delegate(m10.RecordProject p)
                                       { return p.PRJ_ID == rootTask.TSK_PRJ_ID; });
					
					if(rootProject == null)
						throw ExceptionFactory.Converter_TaskStr_MissingProject(rootTask.TSK_ID, rootTask.TSK_PRJ_ID);
					
					linkRoot.Name = rootProject.PRJ_NAME;
				}
			}

			internal void Initialize(List<m12.RecordTask> taskList)
			{
				foreach(m12.RecordTask recTask in taskList)
				{
					map12.Add(recTask.TSK_ID, recTask);
					links.Add(recTask.TSK_ID, new TaskLink() { TaskIdOld      = recTask.TSK_ID,
						                                       TaskIdParent   = recTask.TSK_TSK_ID,
						                                       Name           = recTask.TSK_NAME });
				}
				
				OrganizeLinks();
			}

			internal void Initialize(List<m15.RecordTask> taskList)
			{
				foreach(m15.RecordTask recTask in taskList)
				{
					map15.Add(recTask.TSK_ID, recTask);
					links.Add(recTask.TSK_ID, new TaskLink() { TaskIdOld      = recTask.TSK_ID,
						                                       TaskIdParent   = recTask.TSK_PARENT_ID,
						                                       Name           = recTask.TSK_NAME });
				}
				
				OrganizeLinks();
			}
			
			/// <summary>
			/// Adds each task to its parent's Children list or to roots, and throws for a parent id
			/// absent from links. Children keep the dictionary's enumeration order.
			/// </summary>
			private void OrganizeLinks()
			{
				foreach(KeyValuePair<RaldalorInt, TaskLink> pair in links)
				{
					if(pair.Value.TaskIdParent.IsNull)
					{
						roots.Add(pair.Value);
					}
					else
					{
						if(!links.ContainsKey(pair.Value.TaskIdParent))
							throw ExceptionFactory.Converter_TaskStr_MissingParent(pair.Value.TaskIdOld, pair.Value.TaskIdParent);

						links[pair.Value.TaskIdParent].Children.Add(pair.Value);
					}
				}
			}
			
			/// <summary>
			/// Depth-first walk: each root, then its subtree, each child before that child's own
			/// children.
			/// </summary>
			internal IEnumerable<TaskLink> GetOrderedLinks()
			{
				foreach(TaskLink linkRoot in roots)
				{
					yield return linkRoot;
					
					foreach(TaskLink linkSub in GetOrderedLinks(linkRoot))
					{
						yield return linkSub;
					}
				}
			}
			
			private IEnumerable<TaskLink> GetOrderedLinks(TaskLink parentLink)
			{
				foreach(TaskLink link in parentLink.Children)
				{
					yield return link;
					
					foreach(TaskLink sublink in GetOrderedLinks(link))
					{
						yield return sublink;
					}
				}
			}

			/// <summary>
			/// Every id in links was added to the matching map in the same loop, so lookups by
			/// TaskIdOld find a record.
			/// </summary>
			internal m10.RecordTask GetRecordV10(RaldalorInt taskId)
			{
				return map10[taskId];
			}

			internal m12.RecordTask GetRecordV12(RaldalorInt taskId)
			{
				return map12[taskId];
			}

			internal m15.RecordTask GetRecordV15(RaldalorInt taskId)
			{
				return map15[taskId];
			}

			/// <summary>
			/// Null maps to null. The referenced task must already be written, since TaskIdNew is
			/// returned as it is.
			/// </summary>
			internal RaldalorInt GetNewTaskId(RaldalorInt oldTaskId)
			{
				if(oldTaskId.IsNull)
					return RaldalorInt.Null;

				if(!links.ContainsKey(oldTaskId))
					throw ExceptionFactory.Converter_TaskStr_MissingRefTask(oldTaskId);

				return links[oldTaskId].TaskIdNew;
			}
		}

		#endregion
	}
}
