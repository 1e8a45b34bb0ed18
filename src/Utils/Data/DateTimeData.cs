using System;
using UnityEngine;

namespace Utils.Data
{
    /// <summary>
    /// Keeps each part as a separate field so Unity's serializer can store it. Ticks below a
    /// millisecond and the DateTimeKind are not kept: 12:00:00.1234567 reads back as 12:00:00.123.
    /// </summary>
    [Serializable]
    public class DateTimeData
    {
        [SerializeField]
        private int year;
        [SerializeField]
        private int month;
        [SerializeField]
        private int day;
        [SerializeField]
        private int hour;
        [SerializeField]
        private int minute;
        [SerializeField]
        private int second;
        [SerializeField]
        private int millisecond;

        /// <summary>
        /// Creates an instance from the <see cref="DateTime"/> struct copying the values.
        /// </summary>
        public DateTimeData(DateTime dateTime)
        {
            millisecond = dateTime.Millisecond;
            second = dateTime.Second;
            minute = dateTime.Minute;
            hour = dateTime.Hour;
            day = dateTime.Day;
            month = dateTime.Month;
            year = dateTime.Year;
        }

        /// <summary>
        /// Creates an instance of <see cref="DateTimeData"/> copying the values.
        /// </summary>
        /// <param name="dateTime">The <see cref="DateTimeData"/> to copy the values from.</param>
        public DateTimeData(DateTimeData dateTime)
        {
            // With a null source every field stays 0. Reading DateTime then throws, as month and
            // day 0 are out of range.
            if (dateTime != null)
            {
                millisecond = dateTime.millisecond;
                second = dateTime.second;
                minute = dateTime.minute;
                hour = dateTime.hour;
                day = dateTime.day;
                month = dateTime.month;
                year = dateTime.year;
            }
        }

        /// <summary>
        /// Gets the <see cref="DateTime"/> struct with the same values.
        /// </summary>
        public DateTime DateTime
        {
            get
            {
                // The result always has DateTimeKind.Unspecified.
                return new DateTime(year, month, day, hour, minute, second, millisecond);
            }
        }
    }
}
