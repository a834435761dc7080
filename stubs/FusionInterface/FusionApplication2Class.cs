// Stand-in for ZoomText, the host program, which is not rebuilt: a plain ZoomText that writes one line
// to standard output for each call it receives, is always ready, and keeps the callback it is given.
using System;

namespace FusionInterface
{
  public class FusionApplication2Class : IFusionNotifyBrailleAndTextViewer2
  {
    // Every instance reaches the one running ZoomText.
    private static IBrailleAndTextViewerFusionNotification m_callback;

    // What ZoomText does when its user moves the viewer to another monitor.
    public static void MoveViewerToMonitor(int monitorId)
    {
      m_callback?.NotifyMonitorChanged(monitorId);
    }

    public void OnBrailleAndTextViewerEnabled(BTViewerWindowPosition windowPosition, int height)
    {
      Console.WriteLine($"ZoomText: enabled {windowPosition} {height}");
    }

    public void OnBrailleAndTextViewerDisabled()
    {
      Console.WriteLine("ZoomText: disabled");
    }

    public void OnBrailleAndTextViewerRequestStatus(out BTViewerFusionStatus status)
    {
      status = BTViewerFusionStatus.BTViewerFusionStatus_Ready;
      Console.WriteLine($"ZoomText: status {status}");
    }

    public void OnBrailleAndTextViewerImageReady(byte[] bitmapData)
    {
      Console.WriteLine($"ZoomText: image {bitmapData.Length} bytes");
    }

    public void OnBrailleAndTextViewerHeightChanged(int height)
    {
      Console.WriteLine($"ZoomText: height {height}");
    }

    public void OnBrailleAndTextViewerPositionChanged(BTViewerWindowPosition windowPosition)
    {
      Console.WriteLine($"ZoomText: position {windowPosition}");
    }

    public void SetNotificationFromFusionCallback(IBrailleAndTextViewerFusionNotification notifyCallback)
    {
      m_callback = notifyCallback;
      Console.WriteLine(notifyCallback == null ? "ZoomText: callback cleared" : "ZoomText: callback set");
    }
  }
}
