/// <summary>
/// Picks the enemy's pool and hit sound.
/// </summary>
public enum EnemyType
{
	enemy1,
	enemy2,
	enemy3
}
