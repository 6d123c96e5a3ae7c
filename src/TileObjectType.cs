/// <summary>
/// None has value 3, not zero, so default(TileObjectType) is Player; Collectable is 12.
/// </summary>
public enum TileObjectType
{
	Player,
	Obstacle,
	Finish,
	None,
	MovingEnemy,
	Traces,
	TemporaryTile,
	FreezeTrap,
	Grom,
	ForceField,
	SecretOpen,
	Tile,
    Collectable
}
