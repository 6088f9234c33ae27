// Stand-in for the ad SDK's LeadboltAdType, the kind of ad an agent event is about (see README.md).
public enum LeadboltAdType
{
    Interstitial,
    Video
}
