using ZalroVel.Data;
using ZalroVel.Objects;
using UnityEngine;

namespace ZalroVel
{
    /// <summary>
    /// Loads the options asset lazily and caches what it finds.
    /// </summary>
    public static class Options
    {
        private static OptionsObjectScript optionsObject;
        private static APIOptionsData apiOptions;
        private static AdOptionsData adOptions;

        /// <summary>
        /// Gets the options object.  
        /// </summary>
        public static OptionsObjectScript OptionsObject
        {
            get
            {
                if (optionsObject == null)
                {
                    // Resources.Load gives null when no "Options" asset is in a Resources folder.
                    // The field then stays null, so the load is tried again on each access.
                    optionsObject = Resources.Load<OptionsObjectScript>("Options");
                }

                return optionsObject;
            }
        }

        /// <summary>
        /// Gets a non-null value. API Options data if the object has been set.
        /// </summary>
        public static APIOptionsData APIOptions
        {
            get
            {
                // Cached after the first successful read. When the asset is missing, a default
                // instance is used and kept.
                if (null == apiOptions)
                {
                    if (null != OptionsObject)
                    {
                        apiOptions = OptionsObject.APIOptions;
                    }
                    else
                    {
                        apiOptions = new APIOptionsData();
                    }
                }

                return apiOptions;
            }
        }

        /// <summary>
        /// Gets a non-null value. Ad Options data if the object has been set.
        /// </summary>
        public static AdOptionsData AdOptions
        {
            get
            {
                if (null == adOptions)
                {
                    if (null != OptionsObject)
                    {
                        adOptions = OptionsObject.AdOptions;
                    }
                    else
                    {
                        adOptions = new AdOptionsData();
                    }
                }

                return adOptions;
            }
        }
    }
}
