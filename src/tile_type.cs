/// <summary>
/// Four tile kinds stored as ints; empty is zero, so an unset tile reads as empty.
/// </summary>
public enum tile_type : int {
	empty = 0,
	orange = 1,
	white = 2,
	blue = 3,
}
