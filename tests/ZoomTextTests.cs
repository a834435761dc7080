using System;
using System.IO;
using System.Linq;
using System.Threading;
using FusionInterface;
using BrailleAndTextViewer.Models;
using BrailleAndTextViewer.Services;
using BrailleAndTextViewer.Shared;
using Xunit;

namespace BrailleAndTextViewer.Tests
{
  // Every test that reads what the ZoomText stand-in receives on standard output stays in this class,
  // so that xunit runs them one at a time.
  public class ZoomTextTests : IDisposable
  {
    /// <summary>
    /// Captured before the constructor swaps the writer, so Dispose can put it back.
    /// </summary>
    private readonly TextWriter m_console = Console.Out;
    private readonly StringWriter m_zoomText = new StringWriter();

    public ZoomTextTests()
    {
      Console.SetOut(m_zoomText);
    }

    public void Dispose()
    {
      Console.SetOut(m_console);
    }

    private class InlineDispatchService : IDispatchService
    {
      public void BeginInvoke(Action action)
      {
        action();
      }
    }

    private string[] ZoomTextLines()
    {
      // Console.SetOut wraps the writer in one that writes under a lock on itself.
      lock (Console.Out)
      {
        // The output ends with a newline, so the split always yields a final empty string. The
        // sequence test therefore expects "" as its last element.
        return m_zoomText.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.None);
      }
    }

    private bool ZoomTextReceived(string line, int count = 1)
    {
      // Counts exact matches and waits up to 10 seconds, giving false on timeout. For example, a
      // count of 2 needs two separate "image 3 bytes" lines.
      return SpinWait.SpinUntil(() => ZoomTextLines().Count(received => received == line) >= count, 10000);
    }

    private static void Render(IFusionRenderer renderer, WindowPosition windowPosition, int height)
    {
      renderer.Render(new RenderSnapshot { WindowPosition = windowPosition, Height = height, BitmapData = new byte[3] });
    }

    [Fact]
    public void RendersSnapshotsIntoZoomText()
    {
      var renderer = new FusionRenderer(new InlineDispatchService());
      renderer.Start();
      Render(renderer, WindowPosition.Top, 120);
      Assert.True(ZoomTextReceived("ZoomText: image 3 bytes"));
      Render(renderer, WindowPosition.Bottom, 200);
      Assert.True(ZoomTextReceived("ZoomText: image 3 bytes", 2));
      renderer.Stop();

      // On the first render, ZoomText receives the status query, the callback, then enabled with
      // the position and height, and then the image. A later render with a new position and height
      // sends position, then height, then the image. Stop sends disabled and then clears the
      // callback.
      Assert.Equal(new[]
      {
        "ZoomText: status BTViewerFusionStatus_Ready",
        "ZoomText: callback set",
        "ZoomText: enabled BTViewerWindowPosition_Top 120",
        "ZoomText: image 3 bytes",
        "ZoomText: position BTViewerWindowPosition_Bottom",
        "ZoomText: height 200",
        "ZoomText: image 3 bytes",
        "ZoomText: disabled",
        "ZoomText: callback cleared",
        "",
      }, ZoomTextLines());
    }

    [Fact]
    public void UnknownFirstPositionRequestsShutdown()
    {
      var renderer = new FusionRenderer(new InlineDispatchService());
      var shutdownRequested = new ManualResetEventSlim();
      renderer.ShutdownRequested += shutdownRequested.Set;
      renderer.Start();
      // A first snapshot whose position has no Fusion equivalent makes the renderer raise
      // ShutdownRequested.
      Render(renderer, WindowPosition.Unknown, 120);
      Assert.True(shutdownRequested.Wait(10000));
      renderer.Stop();
    }

    [Fact]
    public void MonitorChangeReachesSettingsEvents()
    {
      var settingsEvents = new FusionSettingsEvents();
      var movedTo = 0;
      settingsEvents.MonitorChanged += monitorId => movedTo = monitorId;
      ServiceLocator.Register<IFusionSettingsEventTrigger>(settingsEvents);
      var renderer = new FusionRenderer(new InlineDispatchService());
      renderer.Start();
      // The move has to wait until ZoomText holds the renderer's callback. Without one,
      // MoveViewerToMonitor does nothing.
      Assert.True(ZoomTextReceived("ZoomText: callback set"));
      FusionApplication2Class.MoveViewerToMonitor(2);
      renderer.Stop();
      // movedTo starts at 0, so a value of 2 shows the handler ran with the id that ZoomText
      // passed.
      Assert.Equal(2, movedTo);
    }

    [Fact]
    public void ConnectionRefusesWhatComesBeforeItsStep()
    {
      using (var connection = new ZoomTextConnection())
      {
        // Before Connect, IsReady is false and setting the callback fails.
        Assert.False(connection.IsReady());
        Assert.False(connection.SetNotificationCallback(new FusionRenderer(new InlineDispatchService())));

        Assert.True(connection.Connect());
        connection.ImageReady(new byte[3]);
        connection.HeightChanged(200);
        connection.PositionChanged(WindowPosition.Bottom);
        // Image, height and position sent before Enable write nothing to ZoomText.
        Assert.Equal("", m_zoomText.ToString());

        Assert.True(connection.Enable(WindowPosition.Top, 120));
        // A second Enable is refused and sends nothing, so the output holds only the first enabled
        // line.
        Assert.False(connection.Enable(WindowPosition.Bottom, 200));
        Assert.Equal("ZoomText: enabled BTViewerWindowPosition_Top 120" + Environment.NewLine, m_zoomText.ToString());
      }
    }
  }
}
