using System;
using UnityEngine;

namespace Utils
{
    /// <summary>
    /// Saves game class base data
    /// </summary>
    [Serializable]
    public abstract class ASaveGameData
    {
        [SerializeField]
        private Data.DateTimeData lastSaveDateTime;

        /// <summary>
        /// Gets or Sets the DateTime last save. Do not use Set to update
        /// the last date time save, use <see cref="UpdateLastSaveDateTime"/>.
        /// </summary>
        public DateTime LastSaveDateTime
        {
            get
            {
                // Saves deserialized without the field get the time of the first read. That value
                // then sticks until it is set or updated.
                if (null == lastSaveDateTime)
                {
                    lastSaveDateTime = new Data.DateTimeData(DateTime.Now);
                }

                return lastSaveDateTime.DateTime;
            }
            set
            {
                lastSaveDateTime = new Data.DateTimeData(value);
            }
        }

        /// <summary>
        /// Updates the last save date time.
        /// </summary>
        public void UpdateLastSaveDateTime()
        {
            lastSaveDateTime = new Data.DateTimeData(DateTime.Now);
        }
    }
}
