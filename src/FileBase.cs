using System.IO;
using Assets.Scripts.Tools.FileProcessing;

/// <summary>
/// The save that the game's files are read from and written to.
/// </summary>
public class FileBase
{
    public static SavedGame SavedGame { get; private set; }

    public static void Init(SavedGame savedGame)
    {
        SavedGame = savedGame;
        Directory.CreateDirectory(savedGame.Path);
    }

    /// <summary>
    /// The path of a file in the save's folder.
    /// </summary>
    protected static string PathOf(string fileName)
    {
        return Path.Combine(SavedGame.Path, fileName);
    }
}
