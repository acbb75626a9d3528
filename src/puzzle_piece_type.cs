/// <summary>
/// Twelve piece kinds numbered 0 to 11 in order: five moons, six stars, then sun.
/// </summary>
public enum puzzle_piece_type : int {
	moon1 = 0,
	moon2 = 1,
	moon3 = 2,
	moon4 = 3,
	moon5 = 4,
	star1 = 5,
	star2 = 6,
	star3 = 7,
	star4 = 8,
	star5 = 9,
	star6 = 10,
	sun = 11,
}
