/// <summary>
/// Trap kinds: only one, Trap, is defined.
/// </summary>
public enum TrapType
{
    Trap,
}
