using System;
using System.IO;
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

    [Fact]
    public void ConnectionRefusesWhatComesBeforeItsStep()
    {
      using (var connection = new ZoomTextConnection())
      {
        Assert.False(connection.IsReady());
        Assert.False(connection.SetNotificationCallback(new FusionRenderer(new InlineDispatchService())));

        Assert.True(connection.Connect());
        connection.ImageReady(new byte[3]);
        connection.HeightChanged(200);
        connection.PositionChanged(WindowPosition.Bottom);
        Assert.Equal("", m_zoomText.ToString());

        Assert.True(connection.Enable(WindowPosition.Top, 120));
        Assert.False(connection.Enable(WindowPosition.Bottom, 200));
        Assert.Equal("ZoomText: enabled BTViewerWindowPosition_Top 120" + Environment.NewLine, m_zoomText.ToString());
      }
    }
  }
}
