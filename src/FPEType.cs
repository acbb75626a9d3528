/// <summary>
/// Ten named values whose underlying integers run from 0 to 9 in declaration order, so reordering
/// them changes those integers.
/// </summary>
public enum FPEType
{
	blue,
	red,
	yellow_1,
	yellow_2,
	yellow_3,
	yellow_4,
	purp_1,
	purp_2,
	purp_3,
	purp_4
}
