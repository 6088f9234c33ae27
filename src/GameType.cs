/// <summary>
/// Whether a game is survival or creative.
/// </summary>
public enum GameType
{
    Survival,
    Creative
}
