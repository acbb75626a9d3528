/// <summary>
/// Three play modes stored as int values 0 to 2; Normal is zero, so it is the default.
/// </summary>
enum PlayMode : int {
		Normal = 0,
		TimeMode = 1,
		HardMode = 2
	}
