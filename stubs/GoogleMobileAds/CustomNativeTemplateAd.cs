// Stand-in for the Google Mobile Ads SDK: a custom native template ad, with no ad network behind it.
namespace GoogleMobileAds.Api
{
    public class CustomNativeTemplateAd
    {
    }
}
