using System;

namespace Utils
{
    /// <summary>
    /// What to do with the result of a shown ad.
    /// </summary>
    public class AdShowOptions
    {
        private readonly Action<EAdShowResult> resultCallback;

        public AdShowOptions(Action<EAdShowResult> resultCallback)
        {
            this.resultCallback = resultCallback;
        }

        public Action<EAdShowResult> ResultCallback
        {
            get
            {
                return resultCallback;
            }
        }
    }
}
