/// <summary>
/// What a level asks the player to do; SCORE is the same target as Score.
/// </summary>
public enum FieldTarget {
	Score, Jelly, Block, Color, SugarDrop, Stone, Branch,
	SCORE = Score
}
