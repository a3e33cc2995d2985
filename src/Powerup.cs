/// <summary>
/// Bombs a chip can turn into.
/// </summary>
public enum Powerup {
	SimpleBomb, CrossBomb, ColorBomb
}
