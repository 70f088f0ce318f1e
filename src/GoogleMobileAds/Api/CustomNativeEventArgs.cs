/*
 * Event data that carries one CustomNativeTemplateAd to handlers of a standard EventArgs-based
 * event.
 */
using System;

namespace GoogleMobileAds.Api
{
    public class CustomNativeEventArgs : EventArgs
    {
        public CustomNativeTemplateAd nativeAd { get; set; }
    }
}
