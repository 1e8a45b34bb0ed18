/*
 * Holds the API and ad option sets as an asset. Each getter creates a default instance when its
 * field is null, so callers always receive an object.
 */
using ZalroVel.Data;
using UnityEngine;

namespace ZalroVel.Objects
{
    /// <summary>
    /// Defines a <see cref="OptionsObjectScript"/> object.
    /// </summary>
    [CreateAssetMenu(fileName = "Options", menuName = "ZalroVel/Options")]
    public class OptionsObjectScript : ScriptableObject
    {
        #region public properties

        /// <summary>
        /// Defines the api options.
        /// </summary>
        public APIOptionsData APIOptions
        {
            get
            {
                // The created instance is kept in the field, so later calls return the same
                // object.
                if (apiOptions == null)
                {
                    apiOptions = new APIOptionsData();
                }

                return apiOptions;
            }
        }

        /// <summary>
        /// Defines the ad options.
        /// </summary>
        public AdOptionsData AdOptions
        {
            get
            {
                if (adOptions == null)
                {
                    adOptions = new AdOptionsData();
                }

                return adOptions;
            }
        }

        #endregion public properties

        #region private fields

        /// <summary>
        /// Serialized option sets edited on the asset. They may be null until first read.
        /// </summary>
        [SerializeField]
        private APIOptionsData apiOptions;

        [SerializeField]
        private AdOptionsData adOptions;

        #endregion private fields
    }
}
