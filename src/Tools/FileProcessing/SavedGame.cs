namespace Assets.Scripts.Tools.FileProcessing
{
    /// <summary>
    /// A saved world: its folder and its name.
    /// </summary>
    public class SavedGame
    {
        public readonly string Path;
        public readonly string Name;

        public SavedGame(string path, string name)
        {
            Path = path;
            Name = name;
        }
    }
}
