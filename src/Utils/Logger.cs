using System;
using System.IO;
using UnityEngine;

namespace Utils
{
    /// <summary>
    /// Keeps errors in a log file beside the save game.
    /// </summary>
    public static class Logger
    {
        /// <summary>
        /// Appends a line with the current time and the text.
        /// </summary>
        public static void LogError(string text)
        {
            File.AppendAllText(Path.Combine(Application.persistentDataPath, "Error.log"), DateTime.Now.ToString("o") + " " + text + Environment.NewLine);
        }
    }
}
