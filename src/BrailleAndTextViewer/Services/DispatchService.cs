/*
 * Queues each action on one WPF Dispatcher at Normal priority and returns without waiting. Work
 * from other threads then runs on the dispatcher's thread.
 */
using System;
using System.Windows.Threading;

namespace BrailleAndTextViewer.Services
{
  internal class DispatchService : IDispatchService
  {
    private readonly Dispatcher m_dispatcher;

    public DispatchService(Dispatcher dispatcher)
    {
      m_dispatcher = dispatcher;
    }

    public void BeginInvoke(Action action)
    {
      m_dispatcher.BeginInvoke(DispatcherPriority.Normal, action);
    }
  }
}
