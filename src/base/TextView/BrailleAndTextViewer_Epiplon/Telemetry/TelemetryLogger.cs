using System.Text.Json;
using ManagedTelemetryClient;
using FSLogDotNetCore;

namespace BrailleAndTextViewer.Telemetry
{
	enum TelemetryComponent
	{
		Session,
		General,
	}
}
