/// <summary>
/// Axis choice with two values: Horizontal is 0 and Vertical is 1.
/// </summary>
public enum OWTableViewDirection
{
	Horizontal = 0,
	Vertical = 1,
}
