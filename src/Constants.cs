public static class Constants
{
    /// <summary>
    /// The folder of a saved map: {0} the data folder, {1} the map's name.
    /// </summary>
    public const string SavePathMap = "{0}/Maps/{1}";
}
