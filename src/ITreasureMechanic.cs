/// <summary>
/// Mechanic interface with no members; the type by itself identifies the mechanic that has it.
/// </summary>
public interface ITreasureMechanic
{
}
