namespace Soldetix.Raldalor.Win32
{
    /// <summary>
    /// These strings are meant for comparison with LibUserEx.GetClassName output, which reads at
    /// most 63 characters; every name here fits. The names starting with "#" are system classes,
    /// matched as exact strings.
    /// </summary>
    public static class WindowClassNames
    {
        /// <summary>
        /// The Button class.
        /// </summary>
        public const string ButtonClass = "Button";
        /// <summary>
        /// The ComboBox class.
        /// </summary>
        public const string ComboBoxClass = "ComboBox";
        /// <summary>
        /// The Edit class.
        /// </summary>
        public const string EditClass = "Edit";
        /// <summary>
        /// The ListBox class.
        /// </summary>
        public const string ListBoxClass = "ListBox";
        /// <summary>
        /// The MDIClient class.
        /// </summary>
        public const string MdiClientClass = "MDIClient";
        /// <summary>
        /// The ScrollBar class.
        /// </summary>
        public const string ScrollBarClass = "ScrollBar";
        /// <summary>
        /// The list of a ComboBox class.
        /// </summary>
        public const string ListOfComboBoxClass = "ComboLBox";
        /// <summary>
        /// The DDE Message Library class.
        /// </summary>
        public const string DDEMessageLibClass = "DDEMLEvent";
        /// <summary>
        /// The Message-Only Window class.
        /// </summary>
        /// <remarks>
        /// A message-only window enables you to send and receive messages. 
        /// It is not visible, has no z-order, cannot be enumerated, and does not receive broadcast messages.
        /// This window simply dispatches messages.
        /// </remarks>
        public const string MessageOnlyWndClass = "Message";
        /// <summary>
        /// The Menu class.
        /// </summary>
        public const string MenuClass = "#32768";
        /// <summary>
        /// The windows Desktop class.
        /// </summary>
        public const string DesktopWindowClass = "#32769";
        /// <summary>
        /// The Dialog Box class.
        /// </summary>
        public const string DialogBoxClass = "#32770";
        /// <summary>
        /// The Task Switching window class.
        /// </summary>
        public const string TaskSwitchWndClass = "#32771";
        /// <summary>
        /// The Icon Title class.
        /// </summary>
        public const string IconTitleClass = "#32772";
    }
}
