namespace CyroRo.App {
    /// <summary>
    ///   Klasa zasobów o ściśle określonych typach itp., służąca do wyszukiwania zlokalizowanych ciągów itp.
    /// </summary>
    // Ta klasa została wygenerowana automatycznie za pomocą klasy StronglyTypedResourceBuilder.
    // przez narzędzie takie jak ResGen lub Visual Studio.
    // Aby dodać lub usunąć składową, edytuj plik ResX, a następnie ponownie uruchom element ResGen
    // z opcją /str lub ponownie utwórz projekt sieci Web programu VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class UserResponseDialogsResx {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal UserResponseDialogsResx() {
        }
        
        /// <summary>
        ///   Zwraca buforowane wystąpienie ResourceManager użyte przez tą klasę.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CyroRo.App.UserResponseDialogsResx", typeof(UserResponseDialogsResx).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Przesłania właściwość CurrentUICulture bieżącego wątku dla wszystkich
        ///   przypadków przeszukiwania zasobów za pomocą tej klasy wyszukiwania zasobów o ściśle określonym typie.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do
        ///The acting time-span for this activity is below threshold to be executed as a %0 activity.
        ///
        ///Do you want to abandon it?.
        /// </summary>
        public static string AbandonShortActivityBody {
            get {
                return ResourceManager.GetString("AbandonShortActivityBody", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Abandon short activity.
        /// </summary>
        public static string AbandonShortActivityCaption {
            get {
                return ResourceManager.GetString("AbandonShortActivityCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do &amp;Cancel.
        /// </summary>
        public static string BtnCancel {
            get {
                return ResourceManager.GetString("BtnCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do &amp;Close.
        /// </summary>
        public static string BtnCancelActionClose {
            get {
                return ResourceManager.GetString("BtnCancelActionClose", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do &amp;Quit.
        /// </summary>
        public static string BtnCancelActionQuit {
            get {
                return ResourceManager.GetString("BtnCancelActionQuit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Cancel &amp;the task.
        /// </summary>
        public static string BtnCancelTask {
            get {
                return ResourceManager.GetString("BtnCancelTask", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do &amp;Delete.
        /// </summary>
        public static string BtnDelete {
            get {
                return ResourceManager.GetString("BtnDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do &amp;Don&apos;t delete.
        /// </summary>
        public static string BtnDontDelete {
            get {
                return ResourceManager.GetString("BtnDontDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do &amp;Discard.
        /// </summary>
        public static string BtnForget {
            get {
                return ResourceManager.GetString("BtnForget", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do &amp;Run in background.
        /// </summary>
        public static string BtnLeaveRunning {
            get {
                return ResourceManager.GetString("BtnLeaveRunning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do &amp;Register.
        /// </summary>
        public static string BtnRegister {
            get {
                return ResourceManager.GetString("BtnRegister", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do &amp;End task.
        /// </summary>
        public static string BtnStopTask {
            get {
                return ResourceManager.GetString("BtnStopTask", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do You are about to abandon time registration on the task below.
        ///
        ///Do you confirm that?.
        /// </summary>
        public static string CancelJobConfirmationBody {
            get {
                return ResourceManager.GetString("CancelJobConfirmationBody", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Discard current activity.
        /// </summary>
        public static string CancelJobDialogBoxCaption {
            get {
                return ResourceManager.GetString("CancelJobDialogBoxCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do You are about to erase an activity:.
        /// </summary>
        public static string DeleteActivityConfirmationBody {
            get {
                return ResourceManager.GetString("DeleteActivityConfirmationBody", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Confirm deleting activities.
        /// </summary>
        public static string DeleteActivityDialogBoxCaption {
            get {
                return ResourceManager.GetString("DeleteActivityDialogBoxCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do You are about to delete the task:
        ///%0
        ///
        ///Do you confirm it?.
        /// </summary>
        public static string DeleteTaskConfirmationBodyOrphaned {
            get {
                return ResourceManager.GetString("DeleteTaskConfirmationBodyOrphaned", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do You are about to delete the task:
        ///%0
        ///
        ///This task has all related activities and sub-tasks erased too.
        ///
        ///Do you confirm deleting it?.
        /// </summary>
        public static string DeleteTaskConfirmationBodyUsed {
            get {
                return ResourceManager.GetString("DeleteTaskConfirmationBodyUsed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Confirm deleting a task.
        /// </summary>
        public static string DeleteTaskDialogBoxCaption {
            get {
                return ResourceManager.GetString("DeleteTaskDialogBoxCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Database.
        /// </summary>
        public static string PairDatabase {
            get {
                return ResourceManager.GetString("PairDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Duration.
        /// </summary>
        public static string PairDuration {
            get {
                return ResourceManager.GetString("PairDuration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Started on date and time.
        /// </summary>
        public static string PairStartedOn {
            get {
                return ResourceManager.GetString("PairStartedOn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Full path of the task.
        /// </summary>
        public static string PairTask {
            get {
                return ResourceManager.GetString("PairTask", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do There is a task shown below being performed.
        ///
        ///What should be done with the time counting?.
        /// </summary>
        public static string RunningTaskBody {
            get {
                return ResourceManager.GetString("RunningTaskBody", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do There is a task shown below being performed.
        ///
        ///What should be done with the time counting before shutting down?.
        /// </summary>
        public static string RunningTaskBodyQuit {
            get {
                return ResourceManager.GetString("RunningTaskBodyQuit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Task(s) in progress.
        /// </summary>
        public static string RunningTaskDialogBoxCaption {
            get {
                return ResourceManager.GetString("RunningTaskDialogBoxCaption", resourceCulture);
            }
        }
    }
}
