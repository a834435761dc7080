/*
 * A process-wide registry keyed by the type argument. A second registration under the same type
 * replaces the first.
 */
using System;
using System.Collections.Concurrent;

namespace BrailleAndTextViewer.Services
{
  internal static class ServiceLocator
  {
    private static readonly ConcurrentDictionary<Type, object> m_services = new ConcurrentDictionary<Type, object>();

    public static void Register<T>(T service)
    {
      m_services[typeof(T)] = service;
    }

    public static T Get<T>()
    {
      // Register<FusionSettingsEvents> is not found by Get<IFusionSettingsEventTrigger>. When
      // nothing is registered, the result is default(T), which is null for an interface.
      return m_services.TryGetValue(typeof(T), out var service) ? (T)service : default(T);
    }
  }
}
