using com.lanritro.nirvana.client;


namespace com.lanritro.nirvana.apps 
{
    using System;
    using System.Threading;
    /// <summary>
    /// Example Nirvana application using client API. Shows how to use the DataGroup and delta events
    /// </summary>
    class DataGroupDeltaDelivery : nSampleApp, nDataStreamListener
    {
        bool isOk = true;
        nBaseClientException asyncException = new nBaseClientException("ASync Exception");

        /// <summary>
        /// Connect to a Nirvana realm, create the data groups and register events attached to them.
        /// All changes are then committed to the realm.
        /// 
        /// This example shows the data being stored under the data groups and read by the nConsumeEvent.getDataGroupName
        /// </summary>
        /// <param name="realmDetails">String[] containing the connection details of the remote realm(s) exepcts rNames</param>
        /// <param name="count">number of times to commit the changes</param>
        void doit(String[] realmDetails, int count)
        {
            // This listener is passed in when the session is built, so onMessage receives the
            // events published below.
            mySelf.constructSession(realmDetails, this);
            try
            {//Create the data groups
                nDataGroup auGrp = mySession.createDataGroup("AUDGroup");
                nDataGroup gbGrp = mySession.createDataGroup("GBPGroup");
                nDataGroup euGrp = mySession.createDataGroup("EURGroup");
                // All three groups hold the same stream, so every event committed below is
                // delivered to this listener, tagged with the name of its group.
                auGrp.add(myStream);
                gbGrp.add(myStream);
                euGrp.add(myStream);

                Console.WriteLine("Creating and registering events");
                //Now create one event per data group.
                //register the events first, and then setup the properties
                nRegisteredEvent reAU =
                         auGrp.createRegisteredEvent();
                // The same props variable is reassigned to each event's properties in turn, so
                // each block of puts must follow its own getProperties call.
                nEventProperties props = reAU.getProperties();
                //Set the price information
                props.put("bid", 0.8999);
                props.put("offer", 0.9999);
                props.put("desc", "Australian Dollar");
                props.put("time", DateTime.Now.ToShortTimeString());

                nRegisteredEvent reGB =
                         gbGrp.createRegisteredEvent();
                props = reGB.getProperties();
                //Set the price information
                props.put("bid", 0.8999);
                props.put("offer", 0.9999);
                props.put("desc", "English Pound");
                props.put("time", DateTime.Now.ToShortTimeString());

                nRegisteredEvent reEU =
                        euGrp.createRegisteredEvent();
                props = reEU.getProperties();
                //Set the price information
                props.put("bid", 0.8999);
                props.put("offer", 0.9999);
                props.put("desc", "Euro");
                props.put("time", DateTime.Now.ToShortTimeString());

                // The first commit of each event passes true so the full set of bid, offer, desc
                // and time reaches the realm before any deltas follow.
                reAU.commitChanges(true);
                reGB.commitChanges(true);
                reEU.commitChanges(true);
                Console.WriteLine("All events are now registered and committed to the server");

                // With the default count of 10, each pass sleeps three times for 2 seconds, so the
                // loop runs for at least a minute.
                for (int i = 0; i < count; i++)
                {
                    try
                    {//Now just change the bid price and commit the changes to the realm
                        //(Slow this down with sleeps so it's easier to see)
                        reAU.getProperties().put("bid", 0.7999);
                        reAU.getProperties().put("name", "Jordan");
                        Thread.Sleep(2000);
                        // Only the changed bid and the new name are sent with this commit, so
                        // subscribers receive a delta rather than the full property set.
                        reAU.commitChanges();

                        reGB.getProperties().put("offer", 1.567);
                        reGB.getProperties().put("bid", 1.67888);
                        reGB.getProperties().put("time", DateTime.Now.ToLongTimeString());
                        reGB.commitChanges();
                        Thread.Sleep(2000);
                        reEU.getProperties().put("offer", 1.567);
                        reEU.getProperties().put("bid", 1.67888);
                        reEU.getProperties().put("time", DateTime.Now.ToLongTimeString());
                        // Passing true here commits the whole event rather than just the changed
                        // values, unlike the plain commits for the AUD and GBP events above.
                        reEU.commitChanges(true);
                        Thread.Sleep(2000);
                    }
                    catch (nSessionNotConnectedException)
                    {
                        // A dropped connection does not end the run: this waits in one-second
                        // steps until the session reconnects, and the loop then moves to the next
                        // iteration, so that iteration's updates are skipped rather than retried.
                        while (!mySession.isConnected())
                        {
                            Console.WriteLine("Disconnected from Nirvana, Sleeping for 1 second...");
                            try
                            {
                                Thread.Sleep(1000);
                            }
                            catch (Exception) { }
                        }
                    }
                    catch (nBaseClientException exc)
                    {
                        Console.WriteLine("Publish.cs : Exception : " + exc.Message);
                        // Rethrowing with throw exc resets the stack trace to this line; the
                        // exception then escapes doit, because none of the outer handlers catch
                        // nBaseClientException itself.
                        throw exc;
                    }


                    // isOk starts true and is never cleared in this class, so asyncException is
                    // thrown only if something else sets it to false.
                    if (!isOk)
                    {
                        throw asyncException;
                    }
                }

            }
            catch (nSessionPausedException)//Server is in PAUSE operational mode 
            {
                Console.WriteLine("Session has been paused, please resume the session");
                Environment.Exit(1);
            }
            catch (nSecurityException)
            {//You used a user/pass for AAA which didnt have the correct permissions 
                Console.WriteLine("Unsufficient permissions for the requested operation.");
                Console.WriteLine("Please check the ACL settings on the server.");
                Environment.Exit(1);
            }
            catch (nSessionNotConnectedException)
            {//Connection to the realm was dropped and not recovered
                Console.WriteLine("The session object used is not physically connected to the Nirvana realm.");
                Console.WriteLine("Please ensure the realm is up and check your RNAME value.");
                Environment.Exit(1);
            }
            catch (nUnexpectedResponseException)
            {//The client and server APIs do not match
                Console.WriteLine("The Nirvana REALM has returned an unexpected response.");
                Console.WriteLine("Please ensure the Nirvana REALM and client API used are compatible.");
                Environment.Exit(1);
            }
            catch (nRequestTimedOutException)
            {//The Timeout value used for sessionCreate has been reached
                Console.WriteLine("The requested operation has timed out waiting for a response from the REALM.");
                Console.WriteLine("If this is a very busy REALM ask your administrator to increase the client timeout values.");
                Environment.Exit(1);
            }

            try
            {
                // Failures while closing are ignored so that shutdown is still reached.
                nSessionFactory.close(mySession);
            }
            catch (Exception) { }
            nSessionFactory.shutdown();

        }


        /// <summary>
        /// The callback called by the middleware when an event is received.
        /// </summary>
        /// <param name="evt">nConsumeEvent</param>
        public void onMessage(nConsumeEvent evt)
        {
            Console.WriteLine("Group : " + evt.getDataGroupName());
            Console.WriteLine("Event id : " + evt.getEventID());
            Console.WriteLine("Event tag : " + evt.getEventTag());
            // getAttributes is called here before the hasAttributes check below, so this line does
            // not depend on that check.
            Console.WriteLine("Is Delta : " + evt.getAttributes().isDelta());
            //Now display the attributes
            if (evt.hasAttributes())
            {
                displayEventAttributes(evt.getAttributes());
            }
            nEventProperties props = evt.getProperties();
            //Now display the event properties
            if (props != null)
            {
                displayEventProperties(props);
            }
            Console.WriteLine();
        }

        /// <summary>
        /// The first argument is the realm name and is required; the optional second argument is
        /// the commit count and defaults to 10. A count that is not an integer makes int.Parse
        /// throw.
        /// </summary>
        protected override void processArgs(String[] args)
        {
            //Check app arguments
            if (args.Length < 1)
            {
                Usage();
                Environment.Exit(1);
            }
            String rName = args[0];
            int count = 10;
            if (args.Length > 1)
            {
                count = int.Parse(args[1]);
            }
            mySelf.doit(parseRealmProperties(rName), count);
        }

        public static void Main(String[] args)
        {
            // doit and processArgs are called through the static mySelf, so it must be set before
            // processArgs runs.
            mySelf = new DataGroupDeltaDelivery();
            mySelf.processArgs(args);
        }

        private static void Usage()
        {
            Console.WriteLine("Usage ...\n");
            Console.WriteLine("DataGroupDeltaDelivery <rname> [count] \n");
            Console.WriteLine("<Required Arguments> \n");
            Console.WriteLine("<rname> - the rname of the server to connect to");
            Console.WriteLine("<Optional Arguments> \n");
            Console.WriteLine("<count> - the number of times to commit the registered events - default : 10");
        }

        private static DataGroupDeltaDelivery mySelf;
    }
}
