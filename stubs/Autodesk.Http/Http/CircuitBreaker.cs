// Stand-in for the maker's Autodesk.Http library: circuit-breaker settings, held but not acted on.
using System;

namespace Autodesk.Http.CircuitBreaker
{
    public class CircuitBreakerConfig
    {
        public string Name { get; set; }

        public TimeSpan DurationOfBreak { get; set; }

        public double FailureThreshold { get; set; }

        public int MinimumThroughput { get; set; }

        public TimeSpan SamplingWindow { get; set; }
    }
}
