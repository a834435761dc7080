/*
 * Raises MonitorChanged with the monitor id it is given. With no subscribers, triggering does
 * nothing.
 */
using System;

namespace BrailleAndTextViewer.Services
{
  internal class FusionSettingsEvents : IFusionSettingsEventTrigger
  {
    public event Action<int> MonitorChanged;

    public void TriggerMonitorChanged(int monitorId)
    {
      MonitorChanged?.Invoke(monitorId);
    }
  }
}
