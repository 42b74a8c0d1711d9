using com.lanritro.nirvana.client;


namespace com.lanritro.nirvana.apps
{
    using System;
    /// <summary>
    /// Base class of the sample applications: builds the session on the realm and prints the
    /// events that come back.
    /// </summary>
    abstract class nSampleApp
    {
        protected nSession mySession;
        protected nDataStream myStream;

        /// <summary>
        /// Builds the session from the realm names and inits it with the listener, which then
        /// receives every event of the data groups that hold myStream.
        /// </summary>
        protected void constructSession(String[] realmDetails, nDataStreamListener listener)
        {
            mySession = nSessionFactory.create(realmDetails);
            myStream = mySession.init(listener);
        }

        /// <summary>
        /// The rname may name several realms separated by commas.
        /// </summary>
        protected String[] parseRealmProperties(String rName)
        {
            return rName.Split(',');
        }

        protected abstract void processArgs(String[] args);

        protected void displayEventAttributes(nEventAttributes attributes)
        {
            Console.WriteLine("Delta attribute : " + attributes.isDelta());
        }

        protected void displayEventProperties(nEventProperties props)
        {
            foreach (String key in props.getKeys())
            {
                Console.WriteLine(key + " : " + props.get(key));
            }
        }
    }
}
