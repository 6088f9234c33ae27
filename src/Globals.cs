/// <summary>
/// Game-wide settings: multiplayer off and survival until set otherwise.
/// </summary>
public static class Globals
{
    public static bool IsMultiplayerMode;
    public static GameType GameType = GameType.Survival;
}
