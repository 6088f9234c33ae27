/// <summary>
/// The game's version and platform, which mark the files it saves.
/// </summary>
public class VersionPlatform
{
    public readonly string Version;
    public readonly string Platform;

    public VersionPlatform(string version, string platform)
    {
        Version = version;
        Platform = platform;
    }
}
