/*
 * Pairs an ECreditsState with a time value. The Range attribute keeps the value between 0 and 100
 * only in the inspector; the Time property returns whatever was serialized.
 */
#region Usings

using System;

using UnityEngine;

#endregion

namespace ZalroVel.Data
{
    [Serializable]
    public class CreditsTimeData
    {
        #region Fields

        [SerializeField]
        private ECreditsState creditsState;

        [SerializeField]
        [Range(0f, 100f)]
        private float time;

        #endregion

        #region Properties
        
        public ECreditsState CreditsState
        {
            get
            {
                return this.creditsState;
            }
        }

        public float Time
        {
            get
            {
                return this.time;
            }
        }

        #endregion
    }
}
