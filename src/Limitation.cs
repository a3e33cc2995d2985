/// <summary>
/// What ends a level: the moves or the seconds running out.
/// </summary>
public enum Limitation {
	Moves, Time
}
