using Assets.Scripts.Tools.FileProcessing;
using UnityEngine;

/// <summary>
/// The running game: the scene's map, its builder, the player and the input.
/// </summary>
public class Game : MonoBehaviour
{
    public MapOptimizer MapOptimizer;
    public Player Player;
    public PlayerInput UserInput;
    public Map Map;

    /// <summary>
    /// The saved world the game opens, and the seed that makes it when it is new.
    /// </summary>
    public string SaveName = "world";
    public int Seed = 555;

    /// <summary>
    /// The crush particles a block shows when a full stroke digs it.
    /// </summary>
    private const int CrushParticles = 8;

    private static readonly VersionPlatform VersionPlatform = new VersionPlatform("1.3", "iOS");

    /// <summary>
    /// Opens the save, gives the player its inventory and builds the flat world around the
    /// player from the save and the generator.
    /// </summary>
    private void Start()
    {
        var savedGame = new SavedGame(string.Format(Constants.SavePathMap, OptionsStorage.PersistentDataPath, SaveName), SaveName);
        var chunkProcessor = gameObject.AddComponent<ChunkProcessor>();
        chunkProcessor.Init(VersionPlatform);
        FileProcessor.Instance.Init(savedGame, chunkProcessor, gameObject.AddComponent<Level>());
        FileProcessor.Instance.SetSavedChunks(gameObject.AddComponent<SavedChunks>());
        Player.InitInventory();
        var mapGenerator = new MapGenerator(MapGenerator.GeneratorType.Flat, Seed, true, new MobGenerator(Seed));
        MapOptimizer.InitialBuildCompleted += () => UserInput.Enabled = true;
        MapOptimizer.Init(new SinglePlayerChunkProvider(mapGenerator, FileProcessor.Instance), Seed, Player.transform.position, Bounds2i.Infinite);
    }

    /// <summary>
    /// Digs a block out, with every block that rested on it; each shows its crush particles, more
    /// for a harder stroke. Bedrock can't be dug.
    /// </summary>
    public void DigBlock(Map map, Block block, Vector3i position, float digPower = 1f)
    {
        if (block.Unbreakable)
        {
            return;
        }
        map.RemoveBlock(position);
        if (BlockCrushParticles.Instance != null)
        {
            BlockCrushParticles.Instance.ShowCrushParticles(position, block.Item, (int)(CrushParticles * digPower));
        }
        foreach (Vector3i direction in Vector3i.Directions)
        {
            Vector3i next = position + direction;
            BlockData data = map.GetBlockData(next);
            if (data.Block != null && data.Block.RestsOn(data.Data, next, position))
            {
                DigBlock(map, data.Block, next, digPower);
            }
        }
    }

    /// <summary>
    /// The same, for a cell given as a point in cell coordinates.
    /// </summary>
    public void DigBlock(Map map, Block block, Vector3 position, float digPower = 1f)
    {
        DigBlock(map, block, Vector3i.Round(position), digPower);
    }
}
