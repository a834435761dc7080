/*
 * Defines two telemetry component values, Session and General.
 */
using System.Text.Json;
using ManagedTelemetryClient;

namespace BrailleAndTextViewer.Telemetry
{
	enum TelemetryComponent
	{
		Session,
		General,
	}
}
