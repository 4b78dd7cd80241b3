/// <summary>
/// The way a unit jumps at an AI_Point, stored there as an int: 0 left, 1 up, 2 right.
/// </summary>
public enum JumpDirection {
	Left,
	Center,
	Right,
}
