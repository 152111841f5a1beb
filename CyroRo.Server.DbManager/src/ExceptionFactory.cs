/*
 * Creates ApplicationException objects, without throwing them, for broken task structures met
 * during conversion: a missing parent, project or referenced task, or an invalid number of root
 * tasks reported with the project count. Each message comes from a format string in
 * ExceptionFactoryResx, filled with the given ids or counts, and the caller decides whether to
 * throw.
 */
using Soldetix.Raldalor;
using Soldetix.Raldalor.Types;
using System;
using CyroRo.Server.V10;

namespace CyroRo.Server
{
    internal static class ExceptionFactory
    {
        internal static Exception Converter_TaskStr_MissingParent(RaldalorInt taskId,
            RaldalorInt taskIdParent)
        {
            return new ApplicationException(string.Format(
                ExceptionFactoryResx.Converter_TaskStr_MissingParent,
                taskId, taskIdParent));
        }

        /// <summary>
        /// The root-task count fills format placeholder 0 and the project count placeholder 1.
        /// </summary>
        internal static Exception Converter_TaskStr_InvNumOfRoots(int rootTasksNum,
            int projectsNum)
        {
            return new ApplicationException(string.Format(
                ExceptionFactoryResx.Converter_TaskStr_InvNumOfRoots,
                rootTasksNum, projectsNum));
        }

        internal static Exception Converter_TaskStr_MissingProject(RaldalorInt taskId,
            RaldalorInt projectId)
        {
            return new ApplicationException(string.Format(
                ExceptionFactoryResx.Converter_TaskStr_MissingProject,
                taskId, projectId));
        }

        internal static Exception Converter_TaskStr_MissingRefTask(RaldalorInt taskId)
        {
            return new ApplicationException(string.Format(
                ExceptionFactoryResx.Converter_TaskStr_MissingRefTask,
                taskId));
        }
    }
}
