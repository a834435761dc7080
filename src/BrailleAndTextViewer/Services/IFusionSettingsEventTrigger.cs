/*
 * Registered in ServiceLocator so that ZoomText's monitor moves can be reported through it.
 */
namespace BrailleAndTextViewer.Services
{
  internal interface IFusionSettingsEventTrigger
  {
    void TriggerMonitorChanged(int monitorId);
  }
}
