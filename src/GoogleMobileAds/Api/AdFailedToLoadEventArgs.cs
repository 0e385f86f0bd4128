using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Argument passed to Error event handler.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        /// <value>The message.</value>
        public string Message { get; set; }
    }
}
