/// <summary>
/// Which toy part a shop item replaces.
/// </summary>
public enum ItemType
{
	part1,
	part2,
	part3
}
