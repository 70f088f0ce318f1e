// Stand-in for the Google Mobile Ads SDK: an ad request, made with its Builder; no ad network
// reads it.
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        AdRequest() { }

        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }
}
