/*
 * Carries the user UUID returned for a highscore post; the getter turns a null value into an empty
 * string and keeps it.
 */
#region Usings

using System;

using UnityEngine;

#endregion

namespace ZalroVel.Data
{
    [Serializable]
    public class HighscorePostResponseData
    {
        #region Fields

        [SerializeField]
        private string userUUID;

        #endregion

        #region Properties

        public string UserUUID
        {
            get
            {
                if (this.userUUID == null)
                    this.userUUID = string.Empty;

                return this.userUUID;
            }
        }
        
        #endregion
    }
}
