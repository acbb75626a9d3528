/// <summary>
/// Four zoom states stored as ints; NONE is zero, so an unset value reads as NONE.
/// </summary>
public enum ZoomState : int {
	NONE = 0,
	Enable = 1,
	Disable = 2,
	Reset = 3,
}
