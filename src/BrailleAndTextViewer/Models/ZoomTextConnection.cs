/*
 * Wraps ZoomText's Fusion COM object and forwards braille-and-text viewer events to it. The
 * expected order is Connect, SetNotificationCallback, Enable, then any number of ImageReady,
 * HeightChanged and PositionChanged calls; those three only log an error and return unless both
 * m_connected and m_enabled are set. Disconnect, called directly or from Dispose, sends the
 * disabled notice, clears the callback and releases the COM object. Each COM call sits in a try
 * block, so failures are logged and become a false result or a no-op instead of propagating.
 */
using System;
using FSLogging;
using FusionInterface;
using BrailleAndTextViewer.Shared;
using System.Runtime.InteropServices;

namespace BrailleAndTextViewer.Models
{
  internal class ZoomTextConnection : IDisposable
  {
    private bool m_connected = false;
    private bool m_disposed = false;
    private bool m_enabled = false;
    private FusionApplication2Class m_zoomText = null;
    /// <summary>
    /// The same COM object as m_zoomText, seen through the notification interface; it is null
    /// before Connect and after Disconnect.
    /// </summary>
    private IFusionNotifyBrailleAndTextViewer2 m_zoomTextNotify = null;

    public bool Connect()
    {
      try
      {
        Logging.FSLog(Logger.FusionRendering, $"Connecting to ZoomText...");

        // Get the ZoomText COM object and query it for a IFusionNotifyBrailleAndTextViewer interface
        m_zoomText = new FusionApplication2Class();
        if (m_zoomText == null)
        {
          Logging.FSLogError(Logger.FusionRendering, "Failed to connect to ZoomText.");
          return false;
        }

        // An exception from creating the object or obtaining this interface is handled by the
        // catch below, which returns false and leaves m_connected false.
        m_zoomTextNotify = m_zoomText;
        if (m_zoomTextNotify == null)
        {
          Logging.FSLogError(Logger.FusionRendering, $"Failed to query ZoomText for Fusion notification interface.");
          return false;
        }
      }
      catch (Exception e)
      {
        Logging.FSLogError(Logger.FusionRendering, $"Exception occured while attempting to connect to ZoomText: {e.Message}");
        return false;
      }

      // We have successfully connected to zoomtext
      Logging.FSLog(Logger.FusionRendering, "Successfully connected to ZoomText.");

      // The flag is set only after both references are in place, and the notification methods
      // refuse to run without it.
      m_connected = true;
      return true;
    }

    public void Disconnect()
    {
      // Calling Disconnect without a successful Connect only logs a warning.
      if (!m_connected)
      {
        Logging.FSLogWarning(Logger.FusionRendering, $"Can't disconnect: not connected.");
        return;
      }

      try
      {
        Logging.FSLog(Logger.FusionRendering, $"Disconnecting from ZoomText...");

        // Disable runs first so ZoomText gets the disabled notice while the interface is still
        // held; Disable returns early if Enable never succeeded.
        if (m_zoomTextNotify != null)
        {
          // Stop rendering before disconnecting, if needed
          Disable();

          // Clear the notification interface
          m_zoomTextNotify.SetNotificationFromFusionCallback(null);
          m_zoomTextNotify = null;
        }

        if (m_zoomText != null)
        {
          // FinalReleaseComObject drops every runtime-callable-wrapper reference at once, so
          // ZoomText's object is released now rather than at garbage collection; m_zoomTextNotify,
          // which points to the same object, was already cleared.
          Marshal.FinalReleaseComObject(m_zoomText);
          m_zoomText = null;
        }

        Logging.FSLog(Logger.FusionRendering, "Successfully disconnected from ZoomText.");
      }
      catch (Exception e)
      {
        Logging.FSLogError(Logger.FusionRendering, $"Exception occured while attempting to disconnect from ZoomText: {e.Message}");
      }

      // This is outside the try, so the flag clears even when teardown throws, and a later Dispose
      // will not call Disconnect again.
      m_connected = false;
    }

    public void Dispose()
    {
      Dispose(true);
    }

    protected virtual void Dispose(bool disposing)
    {
      // Repeat calls return at once; Disconnect runs only when a connection was made.
      if (m_disposed)
      {
        return;
      }

      if (disposing)
      {
        if (m_connected)
        {
          Disconnect();
        }
      }

      m_disposed = true;
    }

    public bool Enable(WindowPosition windowPosition, int height)
    {
      // A second Enable sends nothing to ZoomText and returns false.
      if (m_enabled)
      {
        Logging.FSLogWarning(Logger.FusionRendering, $"Skipping Enable: already enabled.");
        return false;
      }

      try
      {
        BTViewerWindowPosition fusionWindowPosition = FusionTypeConverter.ConvertWindowPosition(windowPosition);
        m_zoomTextNotify?.OnBrailleAndTextViewerEnabled(fusionWindowPosition, height);
        // The flag is set only if the notification returns without throwing; an exception leaves
        // it false, so the method reports false.
        m_enabled = true;
      }
      catch (Exception e)
      {
        Logging.FSLogError(Logger.FusionRendering, $"Exception occured while attempting to Enable BTViewer: {e.Message}");
      }

      return m_enabled;
    }

    public void Disable()
    {
      // This early return lets Disconnect call Disable without checking the state first.
      if (!m_enabled)
      {
        Logging.FSLogWarning(Logger.FusionRendering, $"Skipping Disable: already disabled.");
        return;
      }

      try
      {
        m_zoomTextNotify?.OnBrailleAndTextViewerDisabled();
        // If the COM call throws, m_enabled stays true.
        m_enabled = false;
      }
      catch (Exception e)
      {
        Logging.FSLogError(Logger.FusionRendering, $"Exception occured while attempting to Disable BTViewer: {e.Message}");
      }
    }

    public bool IsReady()
    {
      BTViewerFusionStatus status;
      try
      {
        if (m_zoomTextNotify == null)
        {
          return false;
        }

        // ZoomText reports its state through the out parameter, and only the Ready value counts as
        // ready. Callers poll this method; any other status, a missing interface or an exception
        // gives false.
        m_zoomTextNotify.OnBrailleAndTextViewerRequestStatus(out status);
        return status == BTViewerFusionStatus.BTViewerFusionStatus_Ready;
      }
      catch (Exception e)
      {
        Logging.FSLogError(Logger.FusionRendering, $"Failed trying to request Fusion status: {e.Message}");
      }

      // If we get here presumably there was an error or ZoomTextNotify was somehow null.
      return false;
    }

    public void ImageReady(byte[] bitmapData)
    {
      // The same guard appears in HeightChanged and PositionChanged: nothing is sent before Enable
      // succeeds or after Disconnect.
      if (!m_connected || !m_enabled)
      {
        Logging.FSLogError(Logger.FusionRendering, $"Invalid operation: no ZoomText connection or viewer not enabled.");
        return;
      }

      try
      {
        // The bitmap bytes are passed to ZoomText unchanged; the snapshot's data is forwarded as
        // given.
        m_zoomTextNotify?.OnBrailleAndTextViewerImageReady(bitmapData);
      }
      catch (Exception e)
      {
        Logging.FSLogError(Logger.FusionRendering, $"Error while notifying ImageReady: {e.Message}");
      }
    }

    public void HeightChanged(int height)
    {
      if (!m_connected || !m_enabled)
      {
        Logging.FSLogError(Logger.FusionRendering, $"Invalid operation: no ZoomText connection or viewer not enabled.");
        return;
      }

      try
      {
        Logging.FSLog(Logger.FusionRendering, $"Notifying Fusion of HeightChanged: {height}");
        m_zoomTextNotify?.OnBrailleAndTextViewerHeightChanged(height);
      }
      catch (Exception e)
      {
        Logging.FSLogError(Logger.FusionRendering, $"Error while notifying HeightChanged: {e.Message}");
      }
    }

    public void PositionChanged(WindowPosition windowPosition)
    {
      if (!m_connected || !m_enabled)
      {
        Logging.FSLogError(Logger.FusionRendering, $"Invalid operation: no ZoomText connection or viewer not enabled.");
        return;
      }

      try
      {
        Logging.FSLog(Logger.FusionRendering, $"Notifying Fusion of PositionChanged: {windowPosition}");
        // The position is converted to the Fusion interop type before the call, just as in Enable.
        BTViewerWindowPosition fusionWindowPosition = FusionTypeConverter.ConvertWindowPosition(windowPosition);
        m_zoomTextNotify?.OnBrailleAndTextViewerPositionChanged(fusionWindowPosition);
      }
      catch (Exception e)
      {
        Logging.FSLogError(Logger.FusionRendering, $"Error while notifying PositionChanged: {e.Message}");
      }
    }

    public bool SetNotificationCallback(IBrailleAndTextViewerFusionNotification notifyCallback)
    {
      // A null callback or a missing interface returns false without touching COM; Disconnect
      // clears the callback by passing null to the interface directly.
      if (notifyCallback == null)
      {
        Logging.FSLogError(Logger.FusionCommunication, $"Notification interface cannot be null.");
        return false;
      }

      if (m_zoomTextNotify == null)
      {
        Logging.FSLogError(Logger.FusionCommunication, "No ZoomText notification interface.");
        return false;
      }

      try
      {
        m_zoomTextNotify.SetNotificationFromFusionCallback(notifyCallback);
        Logging.FSLog(Logger.FusionCommunication, $"Successfully set ZoomText notification interface.");
        return true;
      }
      catch (Exception e)
      {
        Logging.FSLogError(Logger.FusionCommunication, $"Exception occured while attempting to set ZoomText notification: {e.Message}");
        return false;
      }
    }
  }
}
