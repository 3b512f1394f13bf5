/// <summary>
/// Names fifteen sound effects with explicit integer values running contiguously from 0 to 14,
/// without gaps.
/// </summary>
public enum QFSoundLibrary
{
    RifleBurst = 0,
    Shoot1=1,
    Click=2,
    Whizz=3,
    Impact=4,
    Explosion=5,
    TakeDamage=6,
    RifleShot=7,
    Shotgun=8,
    Metal=9,
    MissileFire=10,
    MissileHit=11,
    ArtilleryFire=12,
    PlaneFlyby=13,
    WolfHowl=14,
}
