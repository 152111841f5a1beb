/*
 * Builds ApplicationException objects whose messages come from ExceptionFactoryResx resource
 * strings, grouped into business, logic layer and task cache failures. Each method only returns
 * the exception, and callers such as TaskCache write "throw ExceptionFactory.X(...)". Methods that
 * take parameters pass them to String.Format, so each resource text needs a matching placeholder.
 * A placeholder index past the supplied arguments makes String.Format throw FormatException
 * instead.
 */
using System;

using Soldetix.Raldalor;
using Soldetix.Raldalor.Types;


namespace CyroRo.Server
{
    /*************************************************************
     * Exception factory.
     ************************************************************/
    internal static class ExceptionFactory
    {
        /*********************************************************
         * Business exceptions.
         ********************************************************/
        internal static Exception Business_NoLogicLayer()
        {
            // Takes no arguments, so the resource text is used unchanged as the message.
            return new ApplicationException(ExceptionFactoryResx.Business_NoLogicLayer);
        }

        internal static Exception Business_Disposed()
        {
            return new ApplicationException(ExceptionFactoryResx.Business_Disposed);
        }

        internal static Exception Business_AlreadyOpen(string businessUnitName)
        {
            // businessUnitName fills placeholder {0}, and String.Format formats a null name as an
            // empty string.
            return new ApplicationException(String.Format(
                ExceptionFactoryResx.Business_AlreadyOpen, businessUnitName));
        }


        /*********************************************************
         * Logic layer exceptions.
         ********************************************************/
        internal static Exception LogicLayer_Disposed()
        {
            return new ApplicationException(ExceptionFactoryResx.LogicLayer_Disposed);
        }

        /// <summary>
        /// This overload reads a separate resource, LogicLayer_Disposed_Name, so the message can
        /// include procedureName.
        /// </summary>
        internal static Exception LogicLayer_Disposed(string procedureName)
        {
            return new ApplicationException(String.Format(
                ExceptionFactoryResx.LogicLayer_Disposed_Name, procedureName));
        }

        internal static Exception LogicLayer_AlreadyInitialized()
        {
            return new ApplicationException(ExceptionFactoryResx.LogicLayer_AlreadyInitialized);
        }

        internal static Exception LogicLayer_Uninitialized(string procedureName)
        {
            return new ApplicationException(String.Format(
                ExceptionFactoryResx.LogicLayer_Uninitialized, procedureName));
        }

        /// <summary>
        /// The enum value reaches the message through its ToString text.
        /// </summary>
        internal static Exception LogicLayer_ProhibitedTaskFieldChange(TaskChangedFields taskChangedFields)
        {
            return new ApplicationException(String.Format(
                ExceptionFactoryResx.LogicLayer_ProhibitedTaskFieldChange, taskChangedFields));
        }

        internal static Exception LogicLayer_UnexpectedDuplicateNameExc()
        {
            return new ApplicationException(ExceptionFactoryResx.LogicLayer_UnexpectedDuplicateNameExc);
        }

        internal static Exception LogicLayer_NoJobRecord(string procedureName)
        {
            return new ApplicationException(String.Format(
                ExceptionFactoryResx.LogicLayer_NoJobRecord, procedureName));
        }

        internal static Exception LogicLayer_JobAlreadyRunning(string procedureName)
        {
            return new ApplicationException(String.Format(
                ExceptionFactoryResx.LogicLayer_JobAlreadyRunning, procedureName));
        }

        internal static Exception LogicLayer_JobNotRunning(string procedureName)
        {
            return new ApplicationException(String.Format(
                ExceptionFactoryResx.LogicLayer_JobNotRunning, procedureName));
        }


        /*********************************************************
         * Tasks' cache exceptions.
         ********************************************************/
        internal static Exception TaskCache_NoTaskParent(RaldalorInt taskId, RaldalorInt parentTaskId)
        {
            // TaskCache.Initialize raises this when a record's TSK_PARENT_ID names no loaded task.
            // {0} is the child id and {1} is the missing parent id.
            return new ApplicationException(String.Format(
                ExceptionFactoryResx.TaskCache_NoTaskParent, taskId, parentTaskId));
        }

        /// <summary>
        /// InternalTaskList.AddTask raises this for a null TSK_ORDER, because sibling lists are
        /// keyed by that order.
        /// </summary>
        internal static Exception TaskCache_NullTaskOrder(RaldalorInt taskId)
        {
            return new ApplicationException(String.Format(
                ExceptionFactoryResx.TaskCache_NullTaskOrder, taskId));
        }

        internal static Exception TaskCache_NoTaskInInternalList(RaldalorInt taskId)
        {
            return new ApplicationException(String.Format(
                ExceptionFactoryResx.TaskCache_NoTaskInInternalList, taskId));
        }

        /// <summary>
        /// Two siblings with one TSK_ORDER would collide as keys in the sorted sibling list. {0} is
        /// the task id and {1} is the order.
        /// </summary>
        internal static Exception TaskCache_OrderDuplicated(RaldalorInt taskId, RaldalorInt taskOrder)
        {
            return new ApplicationException(String.Format(
                ExceptionFactoryResx.TaskCache_OrderDuplicated, taskId, taskOrder));
        }

        internal static Exception TaskCache_TaskNotFound(RaldalorInt taskId)
        {
            return new ApplicationException(String.Format(
                ExceptionFactoryResx.TaskCache_TaskNotFound, taskId));
        }

        /// <summary>
        /// FindTaskChildrenInternal raises this only when its caller asks it to fail on a missing
        /// subtask list.
        /// </summary>
        internal static Exception TaskCache_TaskHasNoChildren(RaldalorInt taskId)
        {
            return new ApplicationException(String.Format(
                ExceptionFactoryResx.TaskCache_TaskHasNoChildren, taskId));
        }

        /// <summary>
        /// TaskCache.OpTaskAdded raises this before inserting anything, so a duplicate id leaves
        /// the cache unchanged.
        /// </summary>
        internal static Exception TaskCache_DuplicatedIdOnAdd(RaldalorInt taskId)
        {
            return new ApplicationException(String.Format(
                ExceptionFactoryResx.TaskCache_DuplicatedIdOnAdd, taskId));
        }

        /// <summary>
        /// TaskCache.OpTaskUpdate passes only the changed bits outside Name, Description, IsPinned
        /// and IsContainer, so the message names just the disallowed fields.
        /// </summary>
        internal static Exception TaskCache_ProhibitedTaskFieldChange(TaskChangedFields taskChangedFields)
        {
            return new ApplicationException(String.Format(
                ExceptionFactoryResx.TaskCache_ProhibitedTaskFieldChange, taskChangedFields));
        }

        /// <summary>
        /// IntRemoveFromDictionary raises this when an id in the deleted family is already absent
        /// from the registry.
        /// </summary>
        internal static Exception TaskCache_RemoveNonExistingFromDict(RaldalorInt taskId)
        {
            return new ApplicationException(String.Format(
                ExceptionFactoryResx.TaskCache_RemoveNonExistingFromDict, taskId));
        }
    }
}
