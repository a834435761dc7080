// Stand-in for ZoomText's Fusion COM interop: what the viewer tells ZoomText.
namespace FusionInterface
{
  public interface IFusionNotifyBrailleAndTextViewer2
  {
    void OnBrailleAndTextViewerEnabled(BTViewerWindowPosition windowPosition, int height);
    void OnBrailleAndTextViewerDisabled();
    void OnBrailleAndTextViewerRequestStatus(out BTViewerFusionStatus status);
    void OnBrailleAndTextViewerImageReady(byte[] bitmapData);
    void OnBrailleAndTextViewerHeightChanged(int height);
    void OnBrailleAndTextViewerPositionChanged(BTViewerWindowPosition windowPosition);
    void SetNotificationFromFusionCallback(IBrailleAndTextViewerFusionNotification notifyCallback);
  }
}
