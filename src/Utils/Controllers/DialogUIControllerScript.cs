/*
 * Shows dialogs from the Dialog queue one at a time. Update calls ShowNext each frame; while
 * nothing is shown, it fills title, message and icon from Dialog.Current and clones the button
 * template once per answer into buttonsPanel. Respond destroys those clones, clears the texts,
 * lets Dialog.Respond dequeue and call back, and then shows the next dialog at once. isShown ties
 * the two together, so a request is built only once however many frames pass.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Utils.Controllers
{
    /// <summary>
    /// Shows the oldest queued dialog with one button per answer, and the next one once it is
    /// answered.
    /// </summary>
    public class DialogUIControllerScript : MonoBehaviour
    {
        [SerializeField]
        private Text titleText;
        [SerializeField]
        private Text messageText;
        [SerializeField]
        private Image iconImage;
        [SerializeField]
        private Sprite informationSprite;
        [SerializeField]
        private Sprite warningSprite;
        [SerializeField]
        private Sprite errorSprite;
        [SerializeField]
        private GameObject dialogButtonAsset;
        [SerializeField]
        private RectTransform buttonsPanel;

        /// <summary>
        /// True from the moment a request's buttons are built until Respond runs.
        /// </summary>
        private bool isShown;
        private List<GameObject> buttons = new List<GameObject>();

        /// <summary>
        /// Hides the shown dialog, answers its caller with the clicked button and shows the next.
        /// </summary>
        public void Respond(int buttonIndex)
        {
            // An answer with nothing shown is dropped, so a second click cannot answer the dialog
            // queued behind.
            if (isShown)
            {
                // isShown is cleared before the callback runs, so a dialog the callback queues is
                // shown by ShowNext in this same call.
                isShown = false;

                foreach (GameObject button in buttons)
                {
                    Destroy(button);
                }

                buttons.Clear();
                SetTexts(string.Empty, string.Empty, null);
                Dialog.Respond(buttonIndex);
                ShowNext();
            }
        }

        private void ShowNext()
        {
            Dialog.Request request = Dialog.Current;

            if (!isShown && null != request)
            {
                isShown = true;
                // Error and Warning get their own sprites; any other type gets the information
                // sprite.
                SetTexts(request.Title, request.Message, request.DialogType == EDialogType.Error ? errorSprite : request.DialogType == EDialogType.Warning ? warningSprite : informationSprite);

                for (int i = 0; i < request.Buttons.Length; i++)
                {
                    GameObject button = Instantiate(dialogButtonAsset);
                    DialogButtonControllerScript buttonController = button.GetComponent<DialogButtonControllerScript>();
                    RectTransform rectTransform = button.GetComponent<RectTransform>();

                    // Without a panel, the clone stays where Instantiate put it.
                    if (null != rectTransform && null != buttonsPanel)
                    {
                        rectTransform.SetParent(buttonsPanel, false);
                    }

                    buttonController.FillValues(this, (uint)i, request.Buttons[i]);

                    // The first answer starts selected; for Yes and No that is Yes.
                    if (0 == i)
                    {
                        buttonController.Select();
                    }

                    buttons.Add(button);
                }
            }
        }

        private void SetTexts(string title, string message, Sprite icon)
        {
            if (null != titleText)
            {
                titleText.text = title;
            }

            if (null != messageText)
            {
                messageText.text = message;
            }

            if (null != iconImage)
            {
                iconImage.sprite = icon;
            }
        }

        private void Update()
        {
            ShowNext();
        }
    }
}
