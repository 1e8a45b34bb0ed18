/*
 * Ties one dialog button to its dialog controller and an index, shows the button's label, and on
 * click reports that index back through Respond so the dialog knows which button was pressed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Utils.Data;

namespace Utils.Controllers
{
    /// <summary>
    /// Collection of button references
    /// </summary>
    public class DialogButtonControllerScript : MonoBehaviour
    {
        [SerializeField]
        private Selectable button;
        [SerializeField]
        private Text buttonText;

        private DialogUIControllerScript dialogUIController;
        private uint buttonIndex = 0;
        
        public void FillValues(DialogUIControllerScript dialogUIController, uint buttonIndex, string text)
        {
            this.dialogUIController = dialogUIController;
            this.buttonIndex = buttonIndex;

            if (null != buttonText)
            {
                // A null label is shown as an empty string.
                buttonText.text = null == text ? string.Empty : text;
            }
        }

        public void Select()
        {
            if (null != button)
            {
                button.Select();
            }
        }

        /// <summary>
        /// Does nothing until FillValues has set the controller.
        /// </summary>
        public void Click()
        {
            if (null != dialogUIController)
            {
                dialogUIController.Respond((int)buttonIndex);
            }
        }
    }
}
