// Stand-in for the tweening library's namespace (DG.Tweening): src only imports it.
namespace DG.Tweening
{
	/// <summary>Placeholder so the namespace exists.</summary>
	public static class TweeningPlaceholder { }
}
