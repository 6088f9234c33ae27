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

    // PENDING (block rules): digging is written by the block-rules work.
    public void DigBlock(Map map, Block block, Vector3i position, float digPower = 1f)
    {
        throw new System.NotImplementedException();
    }

    public void DigBlock(Map map, Block block, Vector3 position, float digPower = 1f)
    {
        throw new System.NotImplementedException();
    }
}
