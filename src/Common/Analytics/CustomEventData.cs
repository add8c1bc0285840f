/*
 * Immutable description of one analytics event; the shorter constructors all chain into the
 * six-argument one, filling unused fields with null and the target with All where none is given.
 */
using System.Collections.Generic;

namespace H.Common.Analytics
{
    public class CustomEventData
    {
        public CustomEventData(string name, string group, AnalyticsTarget target)
            : this(name, group, null, null, null, target)
        {
        }

        public CustomEventData(string name, string group, Dictionary<string, object> parameters)
            : this(name, group, null, null, parameters, AnalyticsTarget.All)
        {
        }

        public CustomEventData(string name, string group, string type, AnalyticsTarget target)
            : this(name, group, type, null, null, target)
        {
        }

        public CustomEventData(string name, string group, string type, string description, AnalyticsTarget target = AnalyticsTarget.All)
            : this(name, group, type, description, null, target)
        {
        }

        public CustomEventData(string name, string group, string type, string description, Dictionary<string, object> parameters, AnalyticsTarget target)
        {
            Name = name;
            Group = group;
            Type = type;
            Description = description;
            // A null dictionary becomes an empty one, so LogCustomEvent can enumerate parameters
            // without a null check and prints "{}" when there are none.
            AdditionalParameters = parameters ?? new Dictionary<string, object>();
            Target = target;
        }

        public string Name { get; }
        public string Group { get; }
        public string Type { get; }
        public string Description { get; }
        /// <summary>
        /// Only the reference is read-only; the dictionary itself stays mutable, so AddParameters
        /// overrides can add entries.
        /// </summary>
        public Dictionary<string, object> AdditionalParameters { get; }
        public AnalyticsTarget Target { get; }
    }
}
