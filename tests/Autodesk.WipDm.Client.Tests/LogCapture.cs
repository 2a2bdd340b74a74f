/*
 * Records what the code under test logs. One object is both the logger provider and every logger
 * it hands out, so all categories feed the same two queues. The queues are concurrent, so several
 * threads can log at once.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;

namespace Autodesk.WipDm.Client.Tests
{
    /// <summary>Keeps the event id of each log entry and the properties of each scope begun.</summary>
    public class LogCapture : ILoggerProvider, ILogger
    {
        public ConcurrentQueue<EventId> Events { get; } = new ConcurrentQueue<EventId>();

        public ConcurrentQueue<KeyValuePair<string, object>> ScopeProperties { get; } = new ConcurrentQueue<KeyValuePair<string, object>>();

        public ILogger CreateLogger(string categoryName) => this;

        public void Dispose()
        {
        }

        public IDisposable BeginScope<TState>(TState state)
        {
            // A state that is not a sequence of key/value pairs, such as a plain string, adds
            // nothing. The scope returned is this object, whose Dispose does nothing.
            foreach (var property in state as IEnumerable<KeyValuePair<string, object>> ?? new KeyValuePair<string, object>[0]) ScopeProperties.Enqueue(property);
            return this;
        }

        public bool IsEnabled(LogLevel logLevel) => true;

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter) =>
            Events.Enqueue(eventId);
    }
}
