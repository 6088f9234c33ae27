using System;

/// <summary>
/// Makes the chunks of a new world from its seed.
/// </summary>
public class MapGenerator
{
    public enum GeneratorType
    {
        Flat
    }

    /// <summary>
    /// The flat world's ground: bedrock at the bottom, stone, then dirt up to this height.
    /// </summary>
    public const int FlatGroundTop = 49;
    private const int FlatDirtDepth = 4;

    private readonly GeneratorType _type;
    private readonly int _seed;
    private readonly bool _withCreatures;
    private readonly MobGenerator _mobGenerator;

    public MapGenerator(GeneratorType type, int seed, bool withCreatures, MobGenerator mobGenerator)
    {
        _type = type;
        _seed = seed;
        _withCreatures = withCreatures;
        _mobGenerator = mobGenerator;
    }

    /// <summary>
    /// A chunk of the world, lit as the open sky lights it, with one spot for a creature on its
    /// ground.
    /// </summary>
    public Chunk Generate(Vector2i position)
    {
        var chunk = new Chunk(position);
        for (var x = 0; x < Chunk.Size; x++)
        {
            for (var z = 0; z < Chunk.Size; z++)
            {
                for (var y = 0; y < Chunk.Height; y++)
                {
                    int index = Chunk.Index(x, y, z);
                    chunk.Ids[index] = GroundAt(y);
                    chunk.SkyLight[index] = y > FlatGroundTop ? Map.MaxLight : Map.MinLight;
                    chunk.BlockLight[index] = Map.MinLight;
                }
            }
        }
        if (_withCreatures)
        {
            var random = new Random(_seed ^ (position.x * 7919) ^ (position.z * 104729));
            var spot = new Vector3i(position.x * Chunk.Size + random.Next(Chunk.Size), FlatGroundTop + 1, position.z * Chunk.Size + random.Next(Chunk.Size));
            _mobGenerator.Decorate(new[] { spot }, new[] { new Brick(GroundAt(FlatGroundTop)) }, CreatureType.Creature);
        }
        return chunk;
    }

    private static byte GroundAt(int y)
    {
        if (y == 0)
        {
            return (byte)BlockType.Bedrock;
        }
        if (y > FlatGroundTop)
        {
            return (byte)BlockType.Air;
        }
        return y > FlatGroundTop - FlatDirtDepth ? (byte)BlockType.Dirt : (byte)BlockType.Stone;
    }
}
