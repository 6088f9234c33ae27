/// <summary>
/// The one kind of creature SpawnMob takes.
/// </summary>
public enum CreatureType
{
    Creature
}
