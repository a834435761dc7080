/*
 * Maps the viewer's window position to the Fusion docking position. Top and Bottom map one to one,
 * and any other value, such as Unknown, throws ArgumentOutOfRangeException.
 */
using System;
using BrailleAndTextViewer.Shared;
using FusionInterface;

namespace BrailleAndTextViewer.Models
{
  internal static class FusionTypeConverter
  {
    public static BTViewerWindowPosition ConvertWindowPosition(WindowPosition windowPosition)
    {
      switch (windowPosition)
      {
        case WindowPosition.Top:
          return BTViewerWindowPosition.BTViewerWindowPosition_Top;
        case WindowPosition.Bottom:
          return BTViewerWindowPosition.BTViewerWindowPosition_Bottom;
        default:
          throw new ArgumentOutOfRangeException(nameof(windowPosition), windowPosition, "No Fusion window position.");
      }
    }
  }
}
