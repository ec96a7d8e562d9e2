/// <summary>
/// Empty state used to park the machine so no behaviour runs while the scene changes.
/// </summary>
public class StateNull : State
{
}
