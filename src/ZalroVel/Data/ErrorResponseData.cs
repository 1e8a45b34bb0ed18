/*
 * Carries an error response made of an error ID, an error message and an HTTP response code.
 * ErrorID and Error replace a null field with an empty string and keep it, so readers need no null
 * checks. The code is returned as stored and is 0 if never set.
 */
#region Usings

using System;

using UnityEngine;

#endregion

namespace ZalroVel.Data
{
    [Serializable]
    public class ErrorResponseData
    {
        #region Fields

        [SerializeField]
        private string errorID;

        [SerializeField]
        private string error;

        [SerializeField]
        private int httpResponseCode;

        #endregion

        #region Properties

        public string ErrorID
        {
            get
            {
                if (this.errorID == null)
                    this.errorID = string.Empty;

                return this.errorID;
            }
        }

        public string Error
        {
            get
            {
                if (this.error == null)
                    this.error = string.Empty;

                return this.error;
            }
        }

        public int HTTPResponseCode
        {
            get
            {
                return this.httpResponseCode;
            }
        }
        
        #endregion
    }
}
