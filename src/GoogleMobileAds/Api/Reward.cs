using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Encapsulates a reward.
    /// </summary>
    public class Reward: EventArgs
    {
        /// <summary>
        /// Gets the virtual currency type.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Gets the amount of the reward.
        /// </summary>
        public double Amount { get; set; }
    }
}
