using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using CyroRo.App;
using CyroRo.Server;
using Soldetix.Raldalor;
using Soldetix.Raldalor.Framework;
using Soldetix.Raldalor.Types;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dialogs.Tests
{
    /// <summary>
    /// The application core as the program starts it (CoreCtx.InitializeS1 and S2), with the
    /// settings file in a folder of its own, and a fresh database opened through CoreCtx.ServerHost
    /// for each test.
    /// </summary>
    public sealed class AppFixture : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "Dialogs.Tests." + Guid.NewGuid().ToString("N"));

        public AppFixture()
        {
            Directory.CreateDirectory(Folder);
            // LocalApplicationData under Mono: the settings file of the program goes here.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Folder);
            CoreCtx.InitializeS1();
            CoreCtx.InitializeS2(null);
            // The running program's version, as the entry assembly gives it in the program.
            typeof(FrameworkCtx).GetField("appVersion", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new Version(1, 5, 0, 0));
        }

        public void Dispose()
        {
            CloseDatabase();
            Directory.Delete(Folder, true);
        }

        public ILogicTier Logic
        {
            get { return CoreCtx.ServerHost.Logic; }
        }

        public string OpenNewDatabase()
        {
            CloseDatabase();
            string location = Path.Combine(Folder, Guid.NewGuid().ToString("N") + ".sdf");
            Ok(DatabaseCreator.CreateSqlCompact(location));
            Ok(CoreCtx.ServerHost.Open(location));
            return location;
        }

        public void CloseDatabase()
        {
            if (CoreCtx.ServerHost != null && CoreCtx.ServerHost.IsOpen)
                CoreCtx.ServerHost.Close();
        }

        public RaldalorInt Task(RaldalorInt parentId, string name)
        {
            Ok(Logic.CreateTask(parentId, name, null, false, false));
            foreach (DtoTask task in Logic.GetTaskTree().EnumerateTasks(parentId))
            {
                if (task.Name.ValueNative == name)
                    return task.Id;
            }
            throw new InvalidOperationException("Task not created: " + name);
        }

        public static void Ok(IRaldalorErr err)
        {
            Assert.True(err == null, err == null ? null : err.ErrorMessage);
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public static object Call(object owner, string name, params object[] args)
        {
            return owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args);
        }

        /// <summary>The repository folder, found from this source file's place.</summary>
        public static string RepositoryFolder([CallerFilePath] string sourceFile = null)
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(sourceFile), "..", ".."));
        }
    }

    [CollectionDefinition("Dialogs")]
    public sealed class AppCollection : ICollectionFixture<AppFixture>
    {
    }
}
