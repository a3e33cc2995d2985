/// <summary>
/// Directions from a slot; Top is y + 1, Right is x + 1.
/// </summary>
public enum Side {
	Top, Bottom, Left, Right, TopLeft, TopRight, BottomLeft, BottomRight
}
