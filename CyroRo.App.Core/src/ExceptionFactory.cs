/*
 * Builds ApplicationException objects for dialog and licence-validation failures, but does not
 * throw them: each member returns the exception typed as Exception, and the caller throws it, as
 * RunQuestDialog does with throw ExceptionFactory.URD_InvalidDialogResult(...). Every message text
 * comes from the matching ExceptionFactoryResx resource. The members that take an argument pass it
 * to string.Format, so the value fills that resource's placeholder.
 */
using System;
using System.Runtime.CompilerServices;
using Soldetix.Raldalor.Framework.Forms;

namespace CyroRo.App
{
    /// <summary>
    /// Main application exceptions factory class.
    /// </summary>
    static class ExceptionFactory
    {
        #region "UserResponseDialogs"

        /// <summary>
        /// The ResButton value is formatted by its enum name, so the message shows which unexpected
        /// result the dialog returned, for example _NoButton.
        /// </summary>
        internal static Exception URD_InvalidDialogResult(InformationDialog.ResButton dialogResult)
        {
            return new ApplicationException(string.Format(
                ExceptionFactoryResx.URD_InvalidDialogResult,
                dialogResult));
        }

        #endregion
        #region "License & arguments validation"

        /// <summary>
        /// The licence number, and the licence type in Lic_InvalidType, go into the message as
        /// plain integers; a value of 7 appears as "7".
        /// </summary>
        internal static Exception Lic_InvalidNumber(int licenseNumber)
        {
            return new ApplicationException(string.Format(
                ExceptionFactoryResx.Lic_InvalidNumber,
                licenseNumber));
        }

        internal static Exception Lic_EmptyGuid()
        {
            return new ApplicationException(
                ExceptionFactoryResx.Lic_EmptyGuid);
        }

        internal static Exception Lic_InvalidType(int licenseType)
        {
            return new ApplicationException(string.Format(
                ExceptionFactoryResx.Lic_InvalidType,
                licenseType));
        }

        internal static Exception Lic_NoName()
        {
            return new ApplicationException(
                ExceptionFactoryResx.Lic_NoName);
        }

        internal static Exception Lic_NoCompany()
        {
            return new ApplicationException(
                ExceptionFactoryResx.Lic_NoCompany);
        }

        internal static Exception Lic_DateNotIntegral()
        {
            return new ApplicationException(
                ExceptionFactoryResx.Lic_DateNotIntegral);
        }

        /// <summary>
        /// Unlike Lic_InvalidType, this member takes the licence type as text, and that text is
        /// inserted into the message unchanged.
        /// </summary>
        internal static Exception Lic_DateSpecifiedForPerpetual(string licenseType)
        {
            return new ApplicationException(string.Format(
                ExceptionFactoryResx.Lic_DateSpecifiedForPerpetual,
                licenseType));
        }

        /// <summary>
        /// No means to verify a licence ships with this build, so every licence is refused.
        /// </summary>
        internal static Exception Lic_NotVerifiable()
        {
            return new ApplicationException(
                ExceptionFactoryResx.Lic_NotVerifiable);
        }

        #endregion
    }
}
