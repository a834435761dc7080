// Stand-in for ZoomText's Fusion COM interop: the callback that ZoomText calls back on.
namespace FusionInterface
{
  public interface IBrailleAndTextViewerFusionNotification
  {
    void NotifyMonitorChanged(int monitorId);
  }
}
