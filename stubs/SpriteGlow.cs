// Stand-in for the sprite glow effect's namespace (SpriteGlow): src only imports it.
namespace SpriteGlow
{
	/// <summary>Placeholder so the namespace exists.</summary>
	public static class SpriteGlowPlaceholder { }
}
