/*
 * Displays one bit that is either hidden or exposed: hidden shows "?" and the Idle animation,
 * exposed shows 1 or 0 with SwitchOn or SwitchOff. FillValues stores the coordinates and state,
 * and Click passes those coordinates to GameManager.TwistBits. The State and Exposed setters
 * redraw only when the value actually changes.
 */
#region Usings

using UnityEngine;
using UnityEngine.UI;
                                     
#endregion

namespace ZalroVel.Controllers
{
    [RequireComponent(typeof(Animator))]
    public class BitControllerScript : MonoBehaviour
    {
        #region Fields

        [SerializeField]
        private Text stateText;

        private Animator animator;

        /// <summary>
        /// Coordinates set by FillValues and handed back unchanged by Click.
        /// </summary>
        private uint x;

        private uint y;

        private bool state;

        private bool exposed;

        #endregion

        #region Properties

        /// <summary>
        /// Looks the Animator up on first access and caches it, so the setters can redraw without a
        /// separate initialisation call.
        /// </summary>
        private Animator Animator
        {
            get
            {
                if (this.animator == null)
                    this.animator = this.GetComponent<Animator>();

                return this.animator;
            }
        }

        public bool State
        {
            get
            {
                return this.state;
            }
            set
            {
                if (this.state != value)
                {
                    this.state = value;

                    this.UpdateVisuals();
                }
            }
        }

        public bool Exposed
        {
            get
            {
                return this.exposed;
            }
            set
            {
                if (this.exposed != value)
                {
                    this.exposed = value;

                    this.UpdateVisuals();
                }
            }
        }

        #endregion

        #region Private Methods

        private void UpdateVisuals()
        {
            if (this.stateText != null)
                this.stateText.text = this.exposed ? (this.state ? "1" : "0") : "?";

            if (this.Animator != null)
                this.Animator.Play(this.exposed ? (this.state ? "SwitchOn" : "SwitchOff") : "Idle", 0, 0.0f);
        }
        
        #endregion

        #region Public Methods

        public void FillValues (uint x, uint y, bool state)
        {
            this.x = x;
            this.y = y;

            // Goes through the property, so a state equal to the current one causes no redraw.
            this.State = state;
        }

        public void Click()
        {
            GameManager.TwistBits (x, y);
        }

        #endregion
    }
}
