/*
 * Serilog enricher that sets an EventId property on each log event from EventIdHash.Compute over
 * the raw message template text, not the rendered message, and replaces any existing EventId.
 */
using Serilog;
using Serilog.Configuration;
using Serilog.Context;
using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting.Compact;
using Microsoft.AppCenter.Crashes;

namespace Brivilor.Core.Extensions {
    class EventIdEnricher : ILogEventEnricher {
        public void Enrich(LogEvent logEvent, ILogEventPropertyFactory propertyFactory) {
            logEvent.AddOrUpdateProperty(new LogEventProperty(
                "EventId", new ScalarValue(EventIdHash.Compute(logEvent.MessageTemplate.Text))
            ));
        }
    }

}
