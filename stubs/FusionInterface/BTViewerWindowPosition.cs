// Stand-in for ZoomText's Fusion COM interop: the viewer's docking position.
namespace FusionInterface
{
  public enum BTViewerWindowPosition
  {
    BTViewerWindowPosition_Top,
    BTViewerWindowPosition_Bottom
  }
}
