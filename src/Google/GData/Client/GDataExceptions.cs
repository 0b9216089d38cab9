    #region Using directives
#define USE_LOGGING
    using System;
    using System.IO;
    using System.Net;
    using System.Runtime.Serialization;
    using System.Diagnostics;
    using System.IO.Compression;
    using System.Security.Permissions;

    #endregion
namespace Google.GData.Client {
    /// <summary>
    /// Base for the client's errors. The message constructors call TraceException; the default and
    /// deserialization constructors do not.
    /// </summary>
    [Serializable]
    public class LoggedException : Exception
    {
        #region Constructor

        /// <summary>
        /// default constructor
        /// </summary>
        public LoggedException()
            : base()
        {
        }

        /// <summary>
        /// constructor taking a message
        /// </summary>
        public LoggedException(String message)
            : base(message)
        {
            TraceException();
        }

        /// <summary>
        /// constructor taking a message and an inner exception
        /// </summary>
        public LoggedException(String message, Exception inner)
            : base(message, inner)
        {
            TraceException();
        }

        /// <summary>
        /// constructor used by deserialization
        /// </summary>
        protected LoggedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion

        #region an attempt to hook up tracing

        /// <summary>
        /// Calls are compiled in only where USE_LOGGING is defined, as it is at the top of this
        /// file. The body is empty, so the call has no effect either way.
        /// </summary>
        [Conditional("USE_LOGGING")]
        protected static void TraceException()
        {
        }
        #endregion
    }

    /// <summary>
    /// Base for sign-in failures. A handler for it also catches every subclass below, including
    /// ServiceUnavailableException and CaptchaRequiredException.
    /// </summary>
    [Serializable]
    public class AuthenticationException : LoggedException
    {
        /// <summary>
        /// default constructor
        /// </summary>
        public AuthenticationException() 
            : base()
        {
        }

        /// <summary>
        /// constructor taking a message
        /// </summary>
        public AuthenticationException(String message) 
            : base(message)
        {
        }
        /// <summary>
        /// constructor taking a message and an inner exception
        /// </summary>
        public AuthenticationException(String message, Exception inner) 
            : base(message, inner)
        {
        }
    }// AuthenticationException

    /// <summary>
    /// Thrown on attempts to authenticate using an unknown or invalid username and password combination.
    /// </summary>
    [Serializable]
    public class InvalidCredentialsException : AuthenticationException
	{
        /// <summary>
        /// default constructor
        /// </summary>
        public InvalidCredentialsException() 
            : base()
        {
        }

        /// <summary>
        /// constructor taking a message
        /// </summary>
        public InvalidCredentialsException(String message) 
            : base(message)
        {
        }
        /// <summary>
        /// constructor taking a message and an inner exception
        /// </summary>
        public InvalidCredentialsException(String message, Exception inner) 
            : base(message, inner)
        {
        }

    } // InvalidCredentialsException

    /// <summary>
    /// The user account has been deleted.
    /// </summary>
    [Serializable]
	public class AccountDeletedException : AuthenticationException
	{
        /// <summary>
        /// default constructor
        /// </summary>
        public AccountDeletedException() 
            : base()
        {
        }

        /// <summary>
        /// constructor taking a message
        /// </summary>
        public AccountDeletedException(String message) 
            : base(message)
        {
        }
        /// <summary>
        /// constructor taking a message and an inner exception
        /// </summary>
        public AccountDeletedException(String message, Exception inner) 
            : base(message, inner)
        {
        }

    } // AccountDeletedException

    /// <summary>
    /// The user account has been disabled.
    /// </summary>
    [Serializable]
    public class AccountDisabledException : AuthenticationException
	{
        /// <summary>
        /// default constructor
        /// </summary>
        public AccountDisabledException() 
            : base()
        {
        }

        /// <summary>
        /// constructor taking a message
        /// </summary>
        public AccountDisabledException(String message) 
            : base(message)
        {
        }

        /// <summary>
        /// constructor taking a message and an inner exception
        /// </summary>
        public AccountDisabledException(String message, Exception inner) 
            : base(message, inner)
        {
        }

    }// AccountDisabledException

    /// <summary>
    /// The account has not been verified.
    /// </summary>
    [Serializable]
    public class NotVerifiedException : AuthenticationException
    {
        /// <summary>
        /// default constructor
        /// </summary>
        public NotVerifiedException() 
            : base()
        {
        }

        /// <summary>
        /// constructor taking a message
        /// </summary>
        public NotVerifiedException(String message) 
            : base(message)
        {
        }
        /// <summary>
        /// constructor taking a message and an inner exception
        /// </summary>
        public NotVerifiedException(String message, Exception inner) 
            : base(message, inner)
        {
        }

    } // NotVerifiedException

    /// <summary>
    /// The user has not agreed to terms.
    /// </summary>
    [Serializable]
    public class TermsNotAgreedException : AuthenticationException
    {
        /// <summary>
        /// default constructor
        /// </summary>
        public TermsNotAgreedException() 
            : base()
        {
        }

        /// <summary>
        /// constructor taking a message
        /// </summary>
        public TermsNotAgreedException(String message) 
            : base(message)
        {
        }
        /// <summary>
        /// constructor taking a message and an inner exception
        /// </summary>
        public TermsNotAgreedException(String message, Exception inner) 
            : base(message, inner)
        {
        }

    } // TermsNotAgreedException

    /// <summary>
    /// Derives from AuthenticationException, so it reaches handlers written for sign-in failures
    /// rather than a separate service-error handler.
    /// </summary>
    [Serializable]
    public class ServiceUnavailableException : AuthenticationException
    {
        /// <summary>
        /// default constructor
        /// </summary>
        public ServiceUnavailableException() 
            : base()
        {
        }

        /// <summary>
        /// constructor taking a message
        /// </summary>
        public ServiceUnavailableException(String message) 
            : base(message)
        {
        }
        /// <summary>
        /// constructor taking a message and an inner exception
        /// </summary>
        public ServiceUnavailableException(String message, Exception inner) 
            : base(message, inner)
        {
        }

    } // ServiceUnavailableException

    /// <summary>
    /// Carries the CAPTCHA challenge that must be answered before sign-in is retried.
    /// </summary>
    [Serializable]
    public class CaptchaRequiredException : AuthenticationException
    {
        private string captchaUrl;
        private string captchaToken;

        /// <summary>
        /// default constructor
        /// </summary>
        public CaptchaRequiredException() 
            : base()
        {
        }

        /// <summary>
        /// constructor taking a message, the CAPTCHA url and the CAPTCHA token
        /// </summary>
        /// <param name="message"></param>
        /// <param name="captchaUrl"></param>
        /// <param name="captchaToken"></param>
        public CaptchaRequiredException(String message, string captchaUrl, string captchaToken) 
            : base(message)
        {
            // Only this constructor sets Url and Token. With the other constructors both stay
            // null.
            this.captchaUrl = captchaUrl;
            this.captchaToken = captchaToken;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CaptchaRequiredException(String message, Exception inner) 
            : base(message, inner)
        {
        }

        /// <summary>
        /// The URL of the CAPTCHA image 
        /// </summary>
        public string Url
        {
            get { return captchaUrl; }
        }

        /// <summary>
        /// The CAPTCHA token that must be included in the authentication request.
        /// The CAPTCHA token is used to identify this particular CAPTCHA instance.
        /// </summary>
        public string Token
        {
            get { return captchaToken; }
        }

    } // CaptchaRequiredException

    /// <summary>
    /// general exception generator 
    /// </summary>
    [Serializable]
    public class ClientQueryException : LoggedException
    {
        /// <summary>
        /// default constructor
        /// </summary>
        public ClientQueryException()
            : base()
        {
        }

        /// <summary>
        /// constructor passing a message
        /// </summary>
        /// <param name="message"></param>
        public ClientQueryException(String message) 
            : base(message)
        {
        }

        /// <summary>
        /// constructor passing a message and an inner Exception
        /// </summary>
        /// <param name="message"></param>
        /// <param name="inner"></param>
        public ClientQueryException(String message, Exception inner) 
            : base(message, inner)
        {
        }

        /// <summary>
        /// constructor used by deserialization
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected ClientQueryException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    } // end of class ClientQueryException

    /// <summary>
    /// general exception generator 
    /// </summary>
    [Serializable]
    public class ClientFeedException : LoggedException
    {
        /// <summary>
        /// default constructor
        /// </summary>
        public ClientFeedException()
            : base()
        {
        }

        /// <summary>
        /// constructor passing a message
        /// </summary>
        /// <param name="message"></param>
        public ClientFeedException(String message) 
            : base(message)
        {
        }

        /// <summary>
        /// passing message and inner exception
        /// </summary>
        /// <param name="message"></param>
        /// <param name="inner"></param>
        public ClientFeedException(String message, Exception inner) 
            : base(message, inner)
        {
        }

        /// <summary>
        /// constructor used by deserialization
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected ClientFeedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    } // end of class ClientFeedException

    /// <summary>
    /// general exception generator 
    /// </summary>
    [Serializable]
    public class GDataBatchRequestException : LoggedException
    {
        /// <summary>
        /// Set only by the constructor taking the batch result, and null otherwise.
        /// </summary>
        private global::A.HG batchResult;
        
        /// <summary>
        /// default constructor
        /// </summary>
        public GDataBatchRequestException() 
            : base()
        {
        }

        /// <summary>
        /// constructor taking the batch result
        /// </summary>
        public GDataBatchRequestException(global::A.HG data)
        { 
            // This constructor passes no message to the base, so Message holds the default text
            // and TraceException is not called.
            this.batchResult = data;
        }
        /// <summary>
        /// constructor passing a message
        /// </summary>
        /// <param name="message"></param>
        public GDataBatchRequestException(String message) 
            : base(message)
        {
        }
        /// <summary>
        ///  creation using wrapping
        /// </summary>
        public GDataBatchRequestException(String message, Exception inner) 
            : base(message, inner)
        {
        }
        /// <summary>
        /// constructor used by deserialization
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected GDataBatchRequestException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {}

        /// <summary>
        /// the batch send uses the new namespace for GData, the batch interface
        /// on a batchRequest
        /// </summary>
        public global::A.HG BatchResult
        {
            get {return this.batchResult;}
        }
    } // end of class GDataBatchRequestException

    /// <summary>
    /// general exception generator 
    /// </summary>
    [Serializable]
    public class GDataRequestException : LoggedException
    {
        /// <summary>repsonse object passed</summary>
        protected WebResponse webResponse;
        /// <summary>server side error text as returned</summary>
        protected string responseText;

        /// <summary>
        /// default constructor
        /// </summary>
        public GDataRequestException()
            : base()
        {
        }

        /// <summary>
        /// constructor taking a message and wrapping an exception from
        /// deeper in the code being tunnled through
        /// </summary>
        /// <param name="message"></param>
        /// <param name="inner"></param>
        public GDataRequestException(String message, Exception inner) 
            : base(message, inner)
        {
        }

        /// <summary>
        /// constructor taking the message text
        /// </summary>
        /// <param name="message"></param>
        public GDataRequestException(String message) 
            : base(message)
        {
        }

        /// <summary>
        /// constructor taking a message text, and a webException
        /// so we can intercept the responsestream to get finer
        /// grained error messages from the web server
        /// </summary>
        /// <param name="message"></param>
        /// <param name="webException"></param>
        public GDataRequestException(string message, WebException webException)
            : base(message, (Exception)webException) 
        {
            // A null WebException is accepted and leaves Response null.
            if (webException != null)
            {
                // The response carried by the exception is kept so its body can be read later
                // through ResponseString.
                this.webResponse = global::A.UBF.A(webException);
            }
        }

        /// <summary>
        /// constructor taking a message text, and a webResponded
        /// so we can intercept the responsestream to get finer
        /// grained error messages from the web server
        /// </summary>
        /// <param name="message"></param>
        /// <param name="webResponse"></param>
        public GDataRequestException(string message, WebResponse webResponse)
            : base(message) 
        {
            // Null is accepted here too, and ResponseString then returns null.
            this.webResponse = webResponse;
        }


        /// <summary>
        /// constructor used by deserialization
        /// </summary>
        protected GDataRequestException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// the response object that was used to check the server for a response
        /// </summary>
        public WebResponse Response
        {
            get
            {return this.webResponse;}
        }

        /// <summary>
        /// if a response is available, the entire body will be returned as a string
        /// for a human readable error that the server could have sent
        /// </summary>
        /// <returns></returns>
        protected string EvaluateResponse()
        {
            // Returns null when no response was kept.
            if (this.webResponse == null)
            {
                return null;
            }

            // Headers are scanned in order. The first key matching either compression marker wraps
            // the stream in a decompressor and ends the loop, so at most one wrapper is applied.
            // With neither marker, the raw stream is read.
            Stream stream = global::A.RIE.A(this.webResponse);

            int count = 0;

            while (count < global::A.ZLF.A(global::A.JVE.A(this.webResponse)))
            {
                string nextKey = global::A.OQD.A(global::A.BMF.A(global::A.JVE.A(this.webResponse), count));

                if (global::A.QQD.A(nextKey, global::A.MND.A(180059)))
                {
                    stream = global::A.MME.A(stream,
                        CompressionMode.Decompress);
                    break;
                }
                if (global::A.QQD.A(nextKey, global::A.MND.A(182539)))
                {
                    stream = global::A.AMF.A(stream,
                        CompressionMode.Decompress);
                    break;
                }

                count++;
            }


            // Without a stream there is no text, so null is returned.
            if (stream != null)
            {
                StreamReader reader = global::A.DTE.A(stream);
                string responseText = global::A.OIE.A(reader);

                return responseText;
            }
            return null;
        }

        /// <summary>
        /// returns the response string, if the underlying request has
        /// been sent
        /// </summary>
        public string ResponseString
        {
            get
            {
                // The body is read once and cached, because a response stream can be read forward
                // only once. A null result is not cached, so the next call tries again.
                if (this.responseText == null)
                {
                    this.responseText = this.EvaluateResponse();
                }

                return this.responseText;
            }
        }

        /// <summary>
        /// Adds nothing beyond the base data, so a deserialized instance has no Response and its
        /// ResponseString is null. Callers need the serialization formatter permission.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    } // end of class GDataRequestException

}
