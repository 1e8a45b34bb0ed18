using ZalroVel.Managers;
using ZalroVel.Objects;
using System.Collections.Generic;
using UnityEngine;
using Utils;

namespace ZalroVel
{
    /// <summary>
    /// Defines a <see cref="GameManager"/> object.
    /// </summary>
    public static class GameManager
    {
        #region public methods

        /// <summary>
        /// Twist some bits.
        /// </summary>
        /// <param name="x">Column</param>
        /// <param name="y">Row</param>
        public static void TwistBits(uint x, uint y)
        {
            // Does nothing when no game scene instance exists.
            if (GameManagerScript.Instance != null)
            {
                GameManagerScript.Instance.TwistBits(x, y);
            }
        }

        /// <summary>
        /// Analytics event.
        /// </summary>
        /// <param name="customEventName">Custom Event name.</param>
        public static void AnalyticsEvent(string customEventName)
        {
            var save_game = Game.GetSaveGameData<Data.SaveGameData>();

            // With no save data loaded, the event is dropped, so nothing is sent before the
            // player's choice can be read.
            if (save_game != null && !save_game.DisableCollectingAnonymousData)
            {
                Game.AnalyticsEvent(customEventName);
            }
        }
        /// <summary>
        /// Analytics event.
        /// </summary>
        /// <param name="customEventName">Custom Event name.</param>
        /// <param name="position">Vector3 position for this event.</param>
        public static void AnalyticsEvent(string customEventName, Vector3 position)
        {
            var save_game = Game.GetSaveGameData<Data.SaveGameData>();

            if (save_game != null && !save_game.DisableCollectingAnonymousData)
            {
                Game.AnalyticsEvent(customEventName, position);
            }
        }
        /// <summary>
        /// Analytics event.
        /// </summary>
        /// <param name="customEventName">Custom Event name.</param>
        /// <param name="eventData">Additional event data.</param>
        public static void AnalyticsEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var save_game = Game.GetSaveGameData<Data.SaveGameData>();

            if (save_game != null && !save_game.DisableCollectingAnonymousData)
            {
                Game.AnalyticsEvent(customEventName, eventData);
            }
        }
        #endregion public methods
    }
}
