/// <summary>
/// A creature of the world.
/// </summary>
public class Mob : Entity
{
}
