/// <summary>
/// The side of the screen enemies and coins come from.
/// </summary>
public enum PosType
{
	top,
	bottom,
	left,
	right,
	topright,
	bottomright,
	topleft,
	bottomleft
}
