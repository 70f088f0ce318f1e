using System.Collections.Generic;

namespace GoogleMobileAds.Api.Mediation
{
    /// <summary>
    /// MediationExtras is the base class for mediation partner extra data that is sent with an ad 
    /// request. Its property Extras is a Dictionary that holds key/value string pairs.
    /// </summary>
    public abstract class MediationExtras
    {
        /// <summary>
        /// Gets or sets extras' Dictionary.
        /// </summary>
        /// <value>The dictionary.</value>
        public Dictionary<string, string> Extras { get; protected set;}

        public MediationExtras()
        {
            // Created here so Extras starts empty rather than null for every subclass.
            Extras = new Dictionary<string, string>();
        }

        /// <summary>
        /// Each subclass names its builder class separately for Android and iOS.
        /// </summary>
        public abstract string AndroidMediationExtraBuilderClassName { get; }

        public abstract string IOSMediationExtraBuilderClassName { get; }
    }
}
