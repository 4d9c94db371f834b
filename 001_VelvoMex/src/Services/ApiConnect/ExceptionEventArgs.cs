/*
 * Carries an exception and the URL it happened on to ConnectionFailed handlers in HttpService.
 * Both values are set once in the constructor and cannot be changed afterwards.
 */
using System;

namespace VelvoMex.Services.ApiConnect
{
    public class ExceptionEventArgs
    {
        public ExceptionEventArgs(Exception exception, string url)
        {
            Exception = exception;
            URL = url;
        }

        public Exception Exception { get; private set; }

        public string URL { get; private set; }
    }
}
