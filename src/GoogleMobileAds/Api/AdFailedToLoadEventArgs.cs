using System;

namespace GoogleMobileAds.Api {
    /// <summary> Event data for the failed to load event.</summary>
    public class AdFailedToLoadEventArgs : EventArgs {
        /// <summary> Gets the error message.</summary>
        public string Message { get; set; }
    }
}
