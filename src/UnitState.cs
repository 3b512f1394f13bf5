/// <summary>
/// Four unit states, implicitly numbered 0 to 3, so Idle is the default value.
/// </summary>
public enum UnitState
{
    Idle,
    Walking,
    Shooting,
    Reloading
}
