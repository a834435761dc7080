// Stand-in for ZoomText's Fusion COM interop: whether ZoomText can take the viewer.
namespace FusionInterface
{
  public enum BTViewerFusionStatus
  {
    BTViewerFusionStatus_NotReady,
    BTViewerFusionStatus_Ready
  }
}
