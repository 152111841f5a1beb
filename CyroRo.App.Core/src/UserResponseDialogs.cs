/*
 * Shows modal question dialogs that ask the user to confirm deleting, discarding or cancelling
 * tasks and activities, and turns the pressed button into a bool or a PolicyRunningTask. Every
 * public method follows the same order. GetQuestionInstance builds the dialog with a caption, a
 * body and a question icon, and routes its help request to HelpCenter. The method then adds its
 * buttons, a help button keyed by a HelpCenterId, and detail rows such as the task path, start
 * time and duration. RunQuestDialog runs the dialog, disposes it and checks the result. Texts come
 * from UserResponseDialogsResx, so they follow the current UI culture unless that class's Culture
 * is set.
 */
using System;
using Soldetix.Raldalor;
using Soldetix.Raldalor.Framework.Forms;
using Soldetix.Raldalor.Types;
using Soldetix.Raldalor.Win32.Enums;
using Soldetix.Raldalor.Win32.Structs;

namespace CyroRo.App
{
    public static class UserResponseDialogs
    {
        #region "Base methods"

        /// <summary>
        /// Every dialog in this class is created here. A new instance gets its own help handler, so
        /// help works without any per-dialog wiring.
        /// </summary>
        static InformationDialog GetQuestionInstance(string captionText, string msgText)
        {
            InformationDialog dlgInstance = InformationDialog.MakeInstance(captionText, msgText, IdiIcon.Question);
            // The help id passed to AddHelpButton comes back in e.HelpId, which is how each dialog
            // opens its own HelpCenter topic.
            dlgInstance.HelpRequest += new EventHandler<InformationDialog.HelpRequestEventHandler>(dlgInstance_HelpRequest);
            return dlgInstance;
        }

        static void dlgInstance_HelpRequest(object sender, InformationDialog.HelpRequestEventHandler e)
        {
            HelpCenter.ShowTopic(e.HelpId);
        }
        
        /// <summary>
        /// Runs the dialog modally and disposes it before the result is examined. Callers must not
        /// touch the instance after this call; they receive only the returned button.
        /// </summary>
        static InformationDialog.ResButton RunQuestDialog(InformationDialog dialogBox)
        {
            InformationDialog.ResButton retVal = dialogBox.ExecuteDialog();
            dialogBox.Dispose();

            // _NoButton means the dialog closed without any answer. Every caller maps the result
            // to a decision, so this case is raised as an exception instead of being read as No.
            if (retVal == InformationDialog.ResButton._NoButton) {
                throw ExceptionFactory.URD_InvalidDialogResult(retVal);
            }

            return retVal;
        }

        #endregion
        #region "Methods"

        /// <summary>
        /// Returns true only when the dialog reports Yes. Every other valid button, including No,
        /// gives false and leaves the task alone.
        /// </summary>
        public static bool DeleteTaskOrphaned(string fullTaskName)
        {
            InformationDialog dlgInstance = GetQuestionInstance(
                UserResponseDialogsResx.DeleteTaskDialogBoxCaption,
                UserResponseDialogsResx.DeleteTaskConfirmationBodyOrphaned);

            dlgInstance.AddYesNoButtons(UserResponseDialogsResx.BtnDelete,
                UserResponseDialogsResx.BtnDontDelete);
            dlgInstance.AddHelpButton((int)HelpCenterId.InfDgl_DeleteTaskOrphaned);
            dlgInstance.AddDetailsPair(UserResponseDialogsResx.PairTask, fullTaskName);
            return RunQuestDialog(dlgInstance) == InformationDialog.ResButton.Yes;
        }

        /// <summary>
        /// Same flow as DeleteTaskOrphaned; only the body text and the help id differ.
        /// </summary>
        public static bool DeleteTaskWithActivitiesOrSubTasks(string fullTaskName)
        {
            InformationDialog dlgInstance = GetQuestionInstance(
                UserResponseDialogsResx.DeleteTaskDialogBoxCaption,
                UserResponseDialogsResx.DeleteTaskConfirmationBodyUsed);

            dlgInstance.AddYesNoButtons(UserResponseDialogsResx.BtnDelete,
                UserResponseDialogsResx.BtnDontDelete);
            dlgInstance.AddHelpButton((int)HelpCenterId.InfDgl_DeleteTaskUsed);
            dlgInstance.AddDetailsPair(UserResponseDialogsResx.PairTask, fullTaskName);
            return RunQuestDialog(dlgInstance) == InformationDialog.ResButton.Yes;
        }

        /// <summary>
        /// The start time is formatted with the date format provider from FormattingCenter, and the
        /// elapsed span is formatted with seconds. Returns true only for Yes.
        /// </summary>
        public static bool AbandonShortJob(string fullTaskName, DateTime startedOn, TimeSpan timeSpan)
        {
            InformationDialog dlgInstance = GetQuestionInstance(
                UserResponseDialogsResx.AbandonShortActivityCaption,
                UserResponseDialogsResx.AbandonShortActivityBody);

            dlgInstance.AddYesNoButtons(UserResponseDialogsResx.BtnForget,
                UserResponseDialogsResx.BtnRegister);
            dlgInstance.AddHelpButton((int)HelpCenterId.InfDgl_AbandonShortTask);
            dlgInstance.AddDetailsPair(UserResponseDialogsResx.PairTask, fullTaskName);
            dlgInstance.AddDetailsPair(UserResponseDialogsResx.PairStartedOn, startedOn.ToString(
                FormattingCenter.Date.FormatProvider()));
            dlgInstance.AddDetailsPair(UserResponseDialogsResx.PairDuration,
                FormattingCenter.Duration.FormatWithSecs(timeSpan));
            return RunQuestDialog(dlgInstance) == InformationDialog.ResButton.Yes;
        }
        
        /// <summary>
        /// Builds the same detail rows as AbandonShortJob, with its own caption, body, button
        /// labels and help id.
        /// </summary>
        public static bool CancelJob(string fullTaskName, DateTime startedOn, TimeSpan timeSpan)
        {
            InformationDialog dlgInstance = GetQuestionInstance(
                UserResponseDialogsResx.CancelJobDialogBoxCaption,
                UserResponseDialogsResx.CancelJobConfirmationBody);

            dlgInstance.AddYesNoButtons(UserResponseDialogsResx.BtnCancel,
                UserResponseDialogsResx.BtnLeaveRunning);
            dlgInstance.AddHelpButton((int)HelpCenterId.InfDgl_CancelJob);
            dlgInstance.AddDetailsPair(UserResponseDialogsResx.PairTask, fullTaskName);
            dlgInstance.AddDetailsPair(UserResponseDialogsResx.PairStartedOn, startedOn.ToString(
                FormattingCenter.Date.FormatProvider()));
            dlgInstance.AddDetailsPair(UserResponseDialogsResx.PairDuration,
                FormattingCenter.Duration.FormatWithSecs(timeSpan));
            return RunQuestDialog(dlgInstance) == InformationDialog.ResButton.Yes;
        }

        /// <summary>
        /// taskPath fills the task detail row, followed by the activity's start time and duration.
        /// Returns true only for Yes.
        /// </summary>
        public static bool DeleteWorkItem(string taskPath, DateTime startedOn, TimeSpan timeSpan)
        {
            InformationDialog dlgInstance = GetQuestionInstance(
                UserResponseDialogsResx.DeleteActivityDialogBoxCaption,
                UserResponseDialogsResx.DeleteActivityConfirmationBody);

            dlgInstance.AddYesNoButtons(UserResponseDialogsResx.BtnDelete,
                UserResponseDialogsResx.BtnDontDelete);
            dlgInstance.AddHelpButton((int)HelpCenterId.InfDgl_DeleteWorkitem);
            dlgInstance.AddDetailsPair(UserResponseDialogsResx.PairTask, taskPath);
            dlgInstance.AddDetailsPair(UserResponseDialogsResx.PairStartedOn, startedOn.ToString(
                FormattingCenter.Date.FormatProvider()));
            dlgInstance.AddDetailsPair(UserResponseDialogsResx.PairDuration,
                FormattingCenter.Duration.FormatWithSecs(timeSpan));
            return RunQuestDialog(dlgInstance) == InformationDialog.ResButton.Yes;
        }

        /// <summary>
        /// Unlike the other methods, this one returns one of four PolicyRunningTask choices, not a
        /// bool, and PolicyRunningTask.Ask is never returned. quitApp picks both the body text and
        /// the label of the fourth button, so the same dialog serves closing a window and quitting
        /// the app. No duration row is shown, only the task path and start time.
        /// </summary>
        public static Settings.PolicyRunningTask AskRunningPolicyTask(string taskPath, DateTime startedOn, bool quitApp)
        {
            InformationDialog dlgInstance = GetQuestionInstance(
                UserResponseDialogsResx.RunningTaskDialogBoxCaption,
                quitApp
                    ? UserResponseDialogsResx.RunningTaskBodyQuit
                    : UserResponseDialogsResx.RunningTaskBody);

            // The four labels are passed in a fixed order, and the switch below relies on the
            // dialog reporting them as OkButton, CancelButton, Retry and No. Reordering them here
            // changes which policy each label produces.
            dlgInstance.AddButtons(
                UserResponseDialogsResx.BtnLeaveRunning,
                UserResponseDialogsResx.BtnStopTask, 
                UserResponseDialogsResx.BtnCancelTask,
                quitApp
                    ? UserResponseDialogsResx.BtnCancelActionQuit 
                    : UserResponseDialogsResx.BtnCancelActionClose);
            dlgInstance.AddHelpButton((int)HelpCenterId.InfDgl_RunningTask);
            dlgInstance.AddDetailsPair(UserResponseDialogsResx.PairTask, taskPath);
            dlgInstance.AddDetailsPair(UserResponseDialogsResx.PairStartedOn, startedOn.ToString(
                FormattingCenter.Date.FormatProvider()));

            InformationDialog.ResButton res = RunQuestDialog(dlgInstance);
            // Maps the pressed button to a policy. For example, the third button (Retry) gives
            // PolicyRunningTask.Cancel.
            switch (res) {
                case InformationDialog.ResButton.OkButton:      // "Done"
                    return Settings.PolicyRunningTask.Leave;
                case InformationDialog.ResButton.CancelButton:  // "Cancel Session"
                    return Settings.PolicyRunningTask.Stop;
                case InformationDialog.ResButton.Retry:         // "Reactivate Parent"
                    return Settings.PolicyRunningTask.Cancel;
                case InformationDialog.ResButton.No:           // "Cancel window close"
                    return Settings.PolicyRunningTask.CancelAction;
                // Any other result, such as Yes, has no mapped policy, so it raises an assertion
                // exception rather than returning a default choice.
                default:
                    throw RaldalorAssert.MissingCaseInSwitch("BusinessLoopbaclObject.AskRunningPolicyTask", res);
            }
        }

        #endregion
    }
}   // namespace CyroRo.App
