/// <summary>
/// Standard is a banner of 320 by 50 pixels.
/// </summary>
public enum AdBannerType
{
    Standard
}
