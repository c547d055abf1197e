// Stands in for the ad plug-in's InterstitialAd: the type alone (PlayMan holds a field of it).
namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
    }
}
