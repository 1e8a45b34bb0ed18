/*
 * Holds serialized API settings: an endpoint URI, an app name, an app secret, and a request
 * interval in minutes that defaults to 1. The properties are read-only and return the fields as
 * stored, without replacing nulls or supplying other defaults.
 */
#region Usings

using System;

using UnityEngine;

#endregion

namespace ZalroVel.Data
{
    [Serializable]
    public class APIOptionsData
    {
        #region Fields

        [SerializeField]
        private string apiURI;

        [SerializeField]
        private string appName;

        [SerializeField]
        private string appSecret;

        [SerializeField]
        private float requestTimeMinutes = 1f;

        #endregion

        #region Properties
        
        public float RequestTimeMinutes
        {
            get
            {
                return this.requestTimeMinutes;
            }
        }

        public string APIURI
        {
            get
            {
                return this.apiURI;
            }
        }

        public string AppName
        {
            get
            {
                return this.appName;
            }
        }

        public string AppSecret
        {
            get
            {
                return this.appSecret;
            }
        }

        #endregion
    }
}
