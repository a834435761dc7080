using System;
using System.Threading;
using BrailleAndTextViewer.Services;
using BrailleAndTextViewer.Shared;
using FSLogging;
using FusionInterface;

namespace BrailleAndTextViewer.Models
{
  /// <summary>
  /// Render is called on any thread, and the latest snapshot is handed to ZoomText from one
  /// dedicated notifier thread that owns the connection.
  /// </summary>
  internal class FusionRenderer : IFusionRenderer, IBrailleAndTextViewerFusionNotification
  {
    public event Action ShutdownRequested;
    private const int NotifierThreadTimeout = 3000;
    /// <summary>
    /// Up to 30 readiness checks with 29 sleeps of 1500 ms between them, so about 43.5 s at most.
    /// </summary>
    private const int MaxRetryCount = 30;
    private const int RetryWaitTime = 1500;
    private readonly IDispatchService m_dispatcher;
    private readonly Thread m_notifierThread;
    private readonly object m_snapshotLock = new object();
    private RenderSnapshot m_currentSnapshot;
    protected readonly ManualResetEvent m_notifierStopEvent = new ManualResetEvent(false);
    /// <summary>
    /// These are auto-reset events, so several Render calls before the thread wakes collapse into
    /// one notification that sends whatever snapshot is current at that moment.
    /// </summary>
    protected readonly AutoResetEvent m_notifierImageReadyEvent = new AutoResetEvent(false);
    protected readonly AutoResetEvent m_notifierHeightChangedEvent = new AutoResetEvent(false);
    protected readonly AutoResetEvent m_notifierPositionChangedEvent = new AutoResetEvent(false);

    public FusionRenderer(IDispatchService dispatcher)
    {
      m_dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
      m_notifierThread = new Thread(NotifierThreadProc)
      {
        Name = "FusionRendererNotifier"
      };
    }

    /// <summary>
    /// Guards only the reference shared between Render callers and the notifier thread; the
    /// snapshot object itself is not locked.
    /// </summary>
    private RenderSnapshot CurrentSnapshot
    {
      get
      {
        lock (m_snapshotLock)
        {
          return m_currentSnapshot;
        }
      }
      set
      {
        lock (m_snapshotLock)
        {
          m_currentSnapshot = value;
        }
      }
    }

    void IFusionRenderer.Render(RenderSnapshot snapshot)
    {
      // A null snapshot is ignored, so the previous snapshot stays current.
      if (snapshot == null)
      {
        return;
      }

      try
      {
        // Get the current snapshot for comparison
        var lastSnapshot = CurrentSnapshot;

        // Always update the render state for a new image
        CurrentSnapshot = snapshot;

        // ZoomText tolerates these events receiving only the new frame after initialization,
        // with no or outdated data about other properties. Logically, these events should
        // only be raised when they actually change. N.B.: If we ever have changes in any of
        // these properties without a new image, we will need to send some image event anyway
        // to make ZoomText request the new state from the Rendering Service.
        if (lastSnapshot != null)
        {
          // No comparison is possible for the first snapshot, so it raises only the image event;
          // its position and height reach ZoomText through Enable.
          if (lastSnapshot.WindowPosition != snapshot.WindowPosition)
          {
            m_notifierPositionChangedEvent.Set();
          }
          if (lastSnapshot.Height != snapshot.Height)
          {
            m_notifierHeightChangedEvent.Set();
          }
        }

        m_notifierImageReadyEvent.Set();
      }
      catch (Exception e)
      {
        Logging.FSLogError(Logger.FusionRendering, $"Failed to render window: {e.Message}");
      }
    }

    void IBrailleAndTextViewerFusionNotification.NotifyMonitorChanged(int monitorId)
    {
      ServiceLocator.Get<IFusionSettingsEventTrigger>()?.TriggerMonitorChanged(monitorId);
    }

    /// <summary>
    /// A Thread can be started only once, so a second Start, or a Start after Stop, throws and is
    /// only logged.
    /// </summary>
    public void Start()
    {
      Logging.FSLog(Logger.FusionRendering, $"Starting notifier thread...");

      try
      {
        m_notifierThread.Start();
      }
      catch (Exception e)
      {
        Logging.FSLogError(Logger.FusionRendering, $"Failed to start notifier thread: {e.Message}");
      }
    }

    public void Stop()
    {
      Logging.FSLog(Logger.FusionRendering, $"Stopping notifier thread...");

      try
      {
        m_notifierStopEvent.Set();
        // If the thread does not finish within 3000 ms, Stop returns anyway. The stop event is not
        // checked during the readiness retries, so the thread can outlive this wait.
        if (!m_notifierThread.Join(NotifierThreadTimeout))
        {
          Logging.FSLog(Logger.FusionRendering, $"Notifier thread failed to join before timeout of {NotifierThreadTimeout}ms.");
        }
      }
      catch (Exception e)
      {
        Logging.FSLogError(Logger.FusionRendering, $"Failed to stop notifier thread: {e.Message}");
      }
    }

    /// <summary>
    /// Creates, uses and disposes the ZoomText connection on this thread only; leaving the using
    /// block always disconnects.
    /// </summary>
    protected virtual void NotifierThreadProc()
    {
      Logging.FSLogInformation(Logger.FusionRendering, "FusionRendererNotifier thread started.");

      try
      {
        using (var fusionConnection = new ZoomTextConnection())
        {
          try
          {
            // Connect to ZoomText
            if (!fusionConnection.Connect())
            {
              Logging.FSLogError(Logger.FusionCommunication, "No ZoomText connection. Stopping thread...");
              // Shutdown is only posted to the dispatcher; returning here still disposes the
              // connection.
              RaiseShutdown();
              return;
            }

            // ZoomText is not always immediately ready so we might need to try a few times...
            for (int retryCount = 0; retryCount < MaxRetryCount; retryCount++)
            {
              // Don't do this on the first go
              if (retryCount > 0)
              {
                Thread.Sleep(RetryWaitTime);
                Logging.FSLogWarning(Logger.FusionCommunication, $"ZoomText connection not ready. Retrying...");
              }

              if (fusionConnection.IsReady())
              {
                Logging.FSLog(Logger.FusionCommunication, "ZoomText connection is ready.");
                break;
              }
            }

            // Set ZoomText notification callback
            if (!fusionConnection.SetNotificationCallback(this))
            {
              Logging.FSLogError(Logger.FusionCommunication, "No ZoomText notification. Stopping thread...");
              RaiseShutdown();
              return;
            }

            // ZoomText must be enabled before the first image. Until then, position and height
            // events are dropped by the connection with an error log.
            var initializedWithFusion = false;

            // Build a list of notifier events to wait for
            var notifierEvents = new WaitHandle[]
            {
              m_notifierStopEvent,
              m_notifierPositionChangedEvent,
              m_notifierHeightChangedEvent,
              m_notifierImageReadyEvent,
            };


            // Notify Fusion of our events and block until we receive a stop event
            while (true)
            {
              // WaitAny returns the lowest signalled index, so stop wins over everything, and
              // position and height go out before a pending image. Only one event is consumed per
              // pass, and the array order must match the index checks below.
              var waitResult = WaitHandle.WaitAny(notifierEvents);

              // We have to notify fusion on the calling thread. If the return is considered an
              // early return, consider using something like a try-finally.

              if (waitResult == 0) // m_notifierStopEvent
              {
                Logging.FSLog(Logger.FusionRendering, $"Stop event received.");
                break;
              }
              else if (waitResult == 1) // m_notifierPositionChangedEvent
              {
                var currentSnapshot = CurrentSnapshot;
                if (currentSnapshot != null)
                {
                  fusionConnection.PositionChanged(currentSnapshot.WindowPosition);
                }
              }
              else if (waitResult == 2) // m_notifierHeightChangedEvent
              {
                var currentSnapshot = CurrentSnapshot;
                if (currentSnapshot != null)
                {
                  fusionConnection.HeightChanged(currentSnapshot.Height);
                }
              }
              else if (waitResult == 3) // m_notifierImageReadyEvent
              {
                var currentSnapshot = CurrentSnapshot;
                if (currentSnapshot != null)
                {
                  // Enable required this is the first time receiving FSL image data
                  if (!initializedWithFusion)
                  {
                    // Enable is given the position and height of the snapshot current at this
                    // moment. On failure the loop exits and disposal disconnects.
                    if (!fusionConnection.Enable(currentSnapshot.WindowPosition, currentSnapshot.Height))
                    {
                      Logging.FSLogError(Logger.FusionCommunication, "Failed to enable viewer. Stopping thread...");
                      RaiseShutdown();
                      break;
                    }
                    initializedWithFusion = true;
                  }

                  fusionConnection.ImageReady(currentSnapshot.BitmapData);
                }
              }
            }
          }
          catch (Exception e)
          {
            Logging.FSLogError(Logger.FusionRendering, $"Event error: {e.Message}");
            // Not bothering to raise shutdown, we're already shutting down here anyway.
          }
        }
      }
      catch (Exception e)
      {
        Logging.FSLogError(Logger.FusionRendering, $"FusionRendererNotifier error: {e.Message}");
      }

      Logging.FSLogInformation(Logger.FusionRendering, "FusionRendererNotifier thread completed.");
    }

    protected void RaiseShutdown()
    {
      // Posted asynchronously, so handlers run on the dispatcher thread and the notifier thread is
      // not blocked by them.
      m_dispatcher?.BeginInvoke(() => ShutdownRequested?.Invoke());
    }
  }
}
