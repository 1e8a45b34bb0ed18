/*
 * Hands a dialog's answer to its caller as fixed values. For custom buttons the response is always
 * Custom, because Dialog leaves that array zeroed, and the index tells the buttons apart.
 */
using System;

namespace Utils
{
    /// <summary>
    /// The answer given to a dialog's caller.
    /// </summary>
    public class DialogResponseEventArguments : EventArgs
    {
        public DialogResponseEventArguments(EDialogResponse dialogResponse, int selectedButtonIndex)
        {
            DialogResponse = dialogResponse;
            SelectedButtonIndex = selectedButtonIndex;
        }

        public EDialogResponse DialogResponse { get; private set; }

        public int SelectedButtonIndex { get; private set; }
    }
}
