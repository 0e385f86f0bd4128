using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Reward item for handling in rewarded ad callbacks.
    /// </summary>
    public class Reward : EventArgs
    {
        /// <summary>
        /// Gets or sets the type of the reward.
        /// </summary>
        /// <value>The type.</value>
        public string Type { get; set; }

        /// <summary>
        /// Gets or sets the reward amount.
        /// </summary>
        /// <value>The amount.</value>
        public double Amount { get; set; }
    }
}
