// Stand-in for the realm's client API: the exceptions that the program catches.
namespace com.lanritro.nirvana.client
{
    using System;

    /// <summary>
    /// Exception types that carry only a message, all derived from nBaseClientException.
    /// </summary>
    public class nBaseClientException : Exception
    {
        public nBaseClientException(String message) : base(message)
        {
        }
    }

    public class nSessionNotConnectedException : nBaseClientException
    {
        public nSessionNotConnectedException(String message) : base(message)
        {
        }
    }

    public class nSessionPausedException : nBaseClientException
    {
        public nSessionPausedException(String message) : base(message)
        {
        }
    }

    public class nSecurityException : nBaseClientException
    {
        public nSecurityException(String message) : base(message)
        {
        }
    }

    public class nUnexpectedResponseException : nBaseClientException
    {
        public nUnexpectedResponseException(String message) : base(message)
        {
        }
    }

    public class nRequestTimedOutException : nBaseClientException
    {
        public nRequestTimedOutException(String message) : base(message)
        {
        }
    }
}
