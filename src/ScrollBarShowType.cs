/// <summary>
/// Hide is an alias of NotDisplay (0); Display is 1 and WhenDragging is 2.
/// </summary>
public enum ScrollBarShowType
{
	NotDisplay = 0,
	Hide = NotDisplay,
	Display = 1,
	WhenDragging = 2,
}
