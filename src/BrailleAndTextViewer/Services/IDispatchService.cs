/*
 * The renderer schedules its work through this. The tests use an implementation that runs each
 * action inline.
 */
using System;

namespace BrailleAndTextViewer.Services
{
  internal interface IDispatchService
  {
    void BeginInvoke(Action action);
  }
}
