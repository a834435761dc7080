/*
 * Runs the viewer from the console. It registers the settings events and starts a FusionRenderer
 * whose work is posted through the main thread's dispatcher. A background thread then feeds it
 * snapshots read from standard input. The dispatcher loop ends when the renderer asks for shutdown
 * or the input runs out, and the renderer is stopped after that.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Threading;
using BrailleAndTextViewer.Models;
using BrailleAndTextViewer.Services;
using BrailleAndTextViewer.Shared;
using FSLogging;

namespace BrailleAndTextViewer
{
  internal static class Program
  {
    [STAThread]
    private static void Main()
    {
      var dispatcher = Dispatcher.CurrentDispatcher;

      var settingsEvents = new FusionSettingsEvents();
      settingsEvents.MonitorChanged += monitorId => Console.WriteLine($"Viewer moved to monitor {monitorId}");
      // This is registered under the interface type, because ServiceLocator looks a service up by
      // the exact type argument.
      ServiceLocator.Register<IFusionSettingsEventTrigger>(settingsEvents);

      var dispatchService = new DispatchService(dispatcher);
      var renderer = new FusionRenderer(dispatchService);
      renderer.ShutdownRequested += dispatcher.InvokeShutdown;
      renderer.Start();

      // Mono's dispatcher only shuts down when asked on its own thread.
      new Thread(() =>
      {
        ReadSnapshots(renderer);
        // Reached once standard input is closed, after every line has been handled.
        dispatchService.BeginInvoke(dispatcher.InvokeShutdown);
      })
      { IsBackground = true }.Start();

      Dispatcher.Run();
      renderer.Stop();
    }

    // One snapshot a line: <position> <height> <bitmap file>
    private static void ReadSnapshots(IFusionRenderer renderer)
    {
      string line;
      while ((line = Console.ReadLine()) != null)
      {
        var parts = line.Split(new[] { ' ' }, 3);
        // Splitting into at most three parts keeps any spaces in the file name, so "Top 120 my
        // frame.bmp" gives Top, 120 and "my frame.bmp".
        if (parts.Length < 3 || !Enum.TryParse(parts[0], out WindowPosition windowPosition) || !int.TryParse(parts[1], out var height))
        {
          Logging.FSLogError(Logger.FusionRendering, $"Skipping line, not <position> <height> <bitmap file>: {line}");
          continue;
        }

        try
        {
          // A missing or unreadable file only skips this line, and the loop goes on to the next.
          renderer.Render(new RenderSnapshot { WindowPosition = windowPosition, Height = height, BitmapData = File.ReadAllBytes(parts[2]) });
        }
        catch (Exception e)
        {
          Logging.FSLogError(Logger.FusionRendering, $"Skipping line, can't read bitmap file: {e.Message}");
        }
      }
    }
  }
}
