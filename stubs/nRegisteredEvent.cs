// Stand-in for the realm's client API: the events that are published to data groups and
// delivered to data streams, worked out inside this process.
namespace com.lanritro.nirvana.client
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// An event of a data group whose properties are kept and published on each commit.
    /// </summary>
    public class nRegisteredEvent
    {
        private readonly nDataGroup group;
        private readonly nEventProperties properties = new nEventProperties();

        internal nRegisteredEvent(nDataGroup group)
        {
            this.group = group;
        }

        public nEventProperties getProperties()
        {
            return properties;
        }

        /// <summary>
        /// Publishes only the properties put since the last commit, as a delta.
        /// </summary>
        public void commitChanges()
        {
            commitChanges(false);
        }

        /// <summary>
        /// Publishes every property as a full event when all is true, else only the changes as a delta.
        /// </summary>
        public void commitChanges(bool all)
        {
            group.publish(properties.takeChanges(all), !all);
        }
    }

    public class nEventProperties
    {
        private readonly Dictionary<String, Object> values = new Dictionary<String, Object>();
        private readonly HashSet<String> changed = new HashSet<String>();

        public void put(String key, Object value)
        {
            values[key] = value;
            changed.Add(key);
        }

        public ICollection<String> getKeys()
        {
            return values.Keys;
        }

        public Object get(String key)
        {
            return values[key];
        }

        /// <summary>
        /// Gives a copy of all the properties, or of those put since the last call, and starts the
        /// changes anew.
        /// </summary>
        internal nEventProperties takeChanges(bool all)
        {
            nEventProperties sent = new nEventProperties();
            foreach (KeyValuePair<String, Object> pair in values)
            {
                if (all || changed.Contains(pair.Key))
                {
                    sent.values[pair.Key] = pair.Value;
                }
            }
            changed.Clear();
            return sent;
        }
    }

    public class nEventAttributes
    {
        private readonly bool delta;

        internal nEventAttributes(bool delta)
        {
            this.delta = delta;
        }

        public bool isDelta()
        {
            return delta;
        }
    }

    /// <summary>
    /// An event as a data stream receives it.
    /// </summary>
    public class nConsumeEvent
    {
        private readonly String dataGroupName;
        private readonly long eventID;
        private readonly nEventProperties properties;
        private readonly nEventAttributes attributes;

        internal nConsumeEvent(String dataGroupName, long eventID, nEventProperties properties, nEventAttributes attributes)
        {
            this.dataGroupName = dataGroupName;
            this.eventID = eventID;
            this.properties = properties;
            this.attributes = attributes;
        }

        public String getDataGroupName()
        {
            return dataGroupName;
        }

        public long getEventID()
        {
            return eventID;
        }

        /// <summary>
        /// Registered events carry no tag.
        /// </summary>
        public String getEventTag()
        {
            return null;
        }

        public nEventAttributes getAttributes()
        {
            return attributes;
        }

        public bool hasAttributes()
        {
            return attributes != null;
        }

        public nEventProperties getProperties()
        {
            return properties;
        }
    }
}
