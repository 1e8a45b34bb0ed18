using System;
using System.Collections.Generic;

namespace Utils
{
    /// <summary>
    /// Queues dialogs; the dialog UI shows the oldest one until it is answered.
    /// </summary>
    public static class Dialog
    {
        private static List<Request> requests = new List<Request>();

        /// <summary>
        /// Gets the oldest dialog not answered yet, or null.
        /// </summary>
        internal static Request Current
        {
            get
            {
                return requests.Count > 0 ? requests[0] : null;
            }
        }

        /// <summary>
        /// Shows OK, answering OK, or Yes and No, answering Yes or No.
        /// </summary>
        public static void Show(string title, string message, EDialogType dialogType, EDialogButtons dialogButtons, Action<DialogResponseEventArguments> callback = null)
        {
            if (dialogButtons == EDialogButtons.YesNo)
            {
                requests.Add(new Request(title, message, dialogType, new[] { "Yes", "No" }, new[] { EDialogResponse.Yes, EDialogResponse.No }, callback));
            }
            else
            {
                requests.Add(new Request(title, message, dialogType, new[] { "OK" }, new[] { EDialogResponse.OK }, callback));
            }
        }

        /// <summary>
        /// Shows the given buttons; the answer is the index of the one clicked.
        /// </summary>
        public static void Show(string title, string message, EDialogType dialogType, string[] buttons, Action<DialogResponseEventArguments> callback)
        {
            requests.Add(new Request(title, message, dialogType, buttons, new EDialogResponse[buttons.Length], callback));
        }

        /// <summary>
        /// Takes the oldest dialog off the queue and answers its caller.
        /// </summary>
        internal static void Respond(int buttonIndex)
        {
            Request request = Current;

            if (null != request)
            {
                requests.RemoveAt(0);

                if (null != request.Callback)
                {
                    request.Callback(new DialogResponseEventArguments(request.Responses[buttonIndex], buttonIndex));
                }
            }
        }

        internal class Request
        {
            public Request(string title, string message, EDialogType dialogType, string[] buttons, EDialogResponse[] responses, Action<DialogResponseEventArguments> callback)
            {
                Title = title;
                Message = message;
                DialogType = dialogType;
                Buttons = buttons;
                Responses = responses;
                Callback = callback;
            }

            public string Title { get; private set; }

            public string Message { get; private set; }

            public EDialogType DialogType { get; private set; }

            public string[] Buttons { get; private set; }

            public EDialogResponse[] Responses { get; private set; }

            public Action<DialogResponseEventArguments> Callback { get; private set; }
        }
    }
}
