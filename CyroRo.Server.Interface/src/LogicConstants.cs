/*
 * Shared constants: desired maximum text lengths for fields sent to the logic tier, the task
 * fields that may change, and the separators used in task names.
 */
using Soldetix.Raldalor.Types;
using System;

namespace CyroRo.Server
{
    /// <summary>
    /// Specifies desired maximum lengths for textfields which are passed to logic tier.
    /// </summary>
    public static class MaxTextFieldLength
    {
        public const Int32 TaskName = 64;
        public const Int32 TaskDescription = 255;
        public const Int32 DatabaseSid = 8;
        public const Int32 JobDescription = 255;
        public const Int32 WorkItemDescription = 255;
    }

    public static class LogicConstants
    {
        /// <summary>
        /// Only these four flags are allowed, so Id, ParentId, DateCreated and Order are left out.
        /// </summary>
        public const TaskChangedFields AllowedTaskFieldChanges =
            TaskChangedFields.Name | TaskChangedFields.IsPinned | TaskChangedFields.IsContainer | TaskChangedFields.Description;

        public const String TaskNameSeparator = "/";
        /// <summary>
        /// Same separator as above, padded with one space on each side.
        /// </summary>
        public const String TaskNameSeparatorWithSpaces = " / ";
    }
}
