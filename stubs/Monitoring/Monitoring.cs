// Stand-in for the maker's monitoring library (namespaces DocuSign.Monitoring and
// DocuSign.Platform.Runtime), which is not published. It holds only the members KazmonAPI,
// DSAException and the Crypt classes call, and keeps the events it is given in memory:
// counts, failures and timings per event source. Nothing is published anywhere.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace DocuSign.Monitoring
{
    public enum CounterUnit
    {
        Seconds
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class CounterAttribute : Attribute
    {
        public CounterAttribute(string name, string category)
        {
            Name = name;
            Category = category;
        }

        public string Name { get; }
        public string Category { get; }
        public string InstanceProperty { get; set; }
        public CounterUnit DisplayUnit { get; set; }
        public double[] Ranges { get; set; }
        public string MeasureProperty { get; set; }
        public string SuccessProperty { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class EventSourceAttribute : Attribute
    {
        public EventSourceAttribute(string name, string category)
        {
            Name = name;
            Category = category;
        }

        public string Name { get; }
        public string Category { get; }
    }

    public class MonitoringRuntimeSettings
    {
    }

    public static class MonitoringRuntime
    {
        internal static MonitoringRuntimeSettings Settings;

        public static void Initialize(MonitoringRuntimeSettings settings)
        {
            Settings = settings ?? throw new ArgumentNullException(nameof(settings));
        }
    }

    /// <summary>
    /// Counts the events of one source; the other sources add what they measure.
    /// </summary>
    public class CountEventSource
    {
        private readonly object m_Lock = new object();
        internal long Count;
        internal long Failures;

        internal void Record(bool success)
        {
            lock (m_Lock)
            {
                Count++;
                if (!success)
                    Failures++;
            }
        }
    }

    public class ExceptionEventSource : CountEventSource
    {
        internal readonly List<string> Messages = new List<string>();

        public void Emit(string message)
        {
            lock (Messages)
                Messages.Add(message);
            Record(false);
        }
    }

    public class PropertyBagEventSource : CountEventSource
    {
    }

    public class TimingEventSource : CountEventSource
    {
        internal TimeSpan TotalDuration;

        public OperationTimer CreateTimer(string description)
        {
            return CreateTimer(description, false);
        }

        /// <summary>
        /// The timer reports the given result unless SetResult changes it before it is disposed.
        /// </summary>
        public OperationTimer CreateTimer(string description, bool success)
        {
            return new OperationTimer(this, description, success);
        }

        internal void Add(TimeSpan duration, bool success)
        {
            lock (this)
                TotalDuration += duration;
            Record(success);
        }
    }

    public sealed class OperationTimer : IDisposable
    {
        private readonly TimingEventSource m_Source;
        private readonly Stopwatch m_Watch = Stopwatch.StartNew();
        private bool m_Success;
        private bool m_Done;

        internal OperationTimer(TimingEventSource source, string description, bool success)
        {
            m_Source = source;
            Description = description;
            m_Success = success;
        }

        internal string Description { get; }

        public void SetResult(bool success)
        {
            m_Success = success;
        }

        public void Dispose()
        {
            if (m_Done)
                return;
            m_Done = true;
            m_Source.Add(m_Watch.Elapsed, m_Success);
        }
    }
}

namespace DocuSign.Platform.Runtime
{
    public static class ApplicationRuntime
    {
        internal static string Category;

        public static void Initialize(string category)
        {
            Category = category;
        }
    }
}
