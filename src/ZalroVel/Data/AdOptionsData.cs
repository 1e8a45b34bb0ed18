/*
 * Holds serialized ad settings: image and video placement IDs, defaulting to "image" and "video",
 * and a video frequency defaulting to 5. The getters repair bad values in place, turning a null ID
 * into an empty string and a frequency of 0 into 1, so readers get a non-null ID and a frequency
 * of at least 1.
 */
#region Usings

using System;

using UnityEngine;

#endregion

namespace ZalroVel.Data
{
    [Serializable]
    public class AdOptionsData
    {
        #region Fields

        [SerializeField]
        private string imagePlacementID = "image";

        [SerializeField]
        private string videoPlacementID = "video";

        [SerializeField]
        private uint videoFrequency = 5;

        #endregion

        #region Properties

        public string ImagePlacementID
        {
            get
            {
                if (this.imagePlacementID == null)
                    this.imagePlacementID = string.Empty;

                return this.imagePlacementID;
            }
        }

        public string VideoPlacementID
        {
            get
            {
                if (this.videoPlacementID == null)
                    this.videoPlacementID = string.Empty;
                
                return this.videoPlacementID;
            }
        }

        public uint VideoFrequency
        {
            get
            {
                if (this.videoFrequency == 0)
                    this.videoFrequency = 1;
                
                return this.videoFrequency;
            }
        }

        #endregion
    }
}
