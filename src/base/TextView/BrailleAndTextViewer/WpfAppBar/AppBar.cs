/*
 * Lists the four docking edges; a default-initialized DockEdge is Left.
 */
namespace BrailleAndTextViewer.WpfAppBar
{
	public enum DockEdge
	{
		Left,
		Top,
		Right,
		Bottom
	}
}
