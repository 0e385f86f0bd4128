/*
 * Event arguments that carry a custom native template ad to handlers.
 */
using System;

namespace GoogleMobileAds.Api {
    public class CustomNativeEventArgs : EventArgs {
  public CustomNativeTemplateAd nativeAd { get; set; }
}
}
