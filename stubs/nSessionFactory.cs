// Stand-in for the realm's client API and its realm server: no connection is made, and every
// realm name reaches the one realm that runs inside this process.
namespace com.lanritro.nirvana.client
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Creates sessions on the realm and closes them.
    /// </summary>
    public static class nSessionFactory
    {
        private static readonly List<nSession> open = new List<nSession>();

        public static nSession create(String[] realmDetails)
        {
            nSession session = new nSession();
            open.Add(session);
            return session;
        }

        public static void close(nSession session)
        {
            session.connected = false;
            open.Remove(session);
        }

        /// <summary>
        /// Closes every session that is still open.
        /// </summary>
        public static void shutdown()
        {
            foreach (nSession session in open.ToArray())
            {
                close(session);
            }
        }
    }

    public class nSession
    {
        internal bool connected;

        /// <summary>
        /// Connects the session and gives the stream that delivers the realm's events to the listener.
        /// </summary>
        public nDataStream init(nDataStreamListener listener)
        {
            connected = true;
            return new nDataStream(listener);
        }

        public bool isConnected()
        {
            return connected;
        }

        public nDataGroup createDataGroup(String name)
        {
            return new nDataGroup(name);
        }
    }

    public interface nDataStreamListener
    {
        void onMessage(nConsumeEvent evt);
    }

    public class nDataStream
    {
        internal readonly nDataStreamListener listener;

        internal nDataStream(nDataStreamListener listener)
        {
            this.listener = listener;
        }
    }

    /// <summary>
    /// A named group of data streams: each event published to the group reaches every stream in it.
    /// </summary>
    public class nDataGroup
    {
        private readonly String name;
        private readonly List<nDataStream> streams = new List<nDataStream>();
        private long nextEventID;

        internal nDataGroup(String name)
        {
            this.name = name;
        }

        public void add(nDataStream stream)
        {
            streams.Add(stream);
        }

        public nRegisteredEvent createRegisteredEvent()
        {
            return new nRegisteredEvent(this);
        }

        internal void publish(nEventProperties properties, bool delta)
        {
            nConsumeEvent evt = new nConsumeEvent(name, nextEventID++, properties, new nEventAttributes(delta));
            foreach (nDataStream stream in streams)
            {
                stream.listener.onMessage(evt);
            }
        }
    }
}
