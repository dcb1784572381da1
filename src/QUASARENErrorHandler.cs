/*
 * Turns every failure of a host into an XML QUASARENExceptionDetail reply with a matching HTTP
 * status, and guards each operation's request. As a service behavior it registers itself on each
 * channel dispatcher. As an endpoint behavior it wraps each operation's formatter in
 * RequestFormatter, which identifies the caller, recovers DELETE bodies and turns deserialization
 * failures into InvalidParameter faults. ProvideFault then unwraps the error, maps it to a detail,
 * logs it and sets the status through StatusOf.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.IO;
using System.Net;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Xml;
using QUASAREN.Platform.Services;

namespace QUASAREN.Platform
{
    /// <summary>
    /// Answers every error of a host with a QUASARENExceptionDetail body and an HTTP status taken
    /// from its ErrorCode. Mono has no WebFaultException, so services throw Fault(...) instead.
    /// </summary>
    public class QUASARENErrorHandler : IErrorHandler, IServiceBehavior, IEndpointBehavior
    {
        /// <summary>
        /// The operations that answer without a caller: the rest answer 401 without one.
        /// </summary>
        public static readonly string[] OpenOperations =
        {
            "IsAlive", "Status", "ValidateCredentials", "GetPasswordResetKey", "PostPasswordResetKey",
            "GetPasswordRulesByKey", "GetPasswordRulesByLogin"
        };

        /// <summary>
        /// Services throw this; its Detail is what ProvideFault sends back, and description also
        /// becomes the exception's reason text.
        /// </summary>
        public static FaultException<QUASARENExceptionDetail> Fault(ExceptionErrorCode code, string description)
        {
            return new FaultException<QUASARENExceptionDetail>(
                new QUASARENExceptionDetail { ErrorCode = code, Description = description }, description);
        }

        /// <summary>
        /// Maps each error code to its HTTP status; any code not listed here, Unknown included,
        /// answers 500.
        /// </summary>
        public static HttpStatusCode StatusOf(ExceptionErrorCode code)
        {
            switch (code)
            {
                case ExceptionErrorCode.InvalidParameter: return HttpStatusCode.BadRequest;
                case ExceptionErrorCode.NotFound: return HttpStatusCode.NotFound;
                case ExceptionErrorCode.NotAuthenticated: return HttpStatusCode.Unauthorized;
                case ExceptionErrorCode.Conflict: return HttpStatusCode.Conflict;
                default: return HttpStatusCode.InternalServerError;
            }
        }

        public bool HandleError(Exception error)
        {
            return true;
        }

        public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
            // RequestFormatter and Mono wrap the real error in TargetInvocationException, possibly
            // more than once; the loop peels every layer down to the innermost cause.
            while (error is TargetInvocationException && error.InnerException != null)
                error = error.InnerException;
            QUASARENExceptionDetail detail;
            var known = error as FaultException<QUASARENExceptionDetail>;
            var refused = error as Npgsql.PostgresException;
            // SqlState values in class 23 are PostgreSQL's integrity-constraint violations; other
            // database errors fall through to Unknown.
            if (known != null)
                detail = known.Detail;
            else if (refused != null && refused.SqlState.StartsWith("23"))
            {
                // An integrity rule of the database: a duplicate is a conflict, a missing
                // reference or value the caller's error.
                detail = new QUASARENExceptionDetail
                {
                    ErrorCode = refused.SqlState == "23505" ? ExceptionErrorCode.Conflict : ExceptionErrorCode.InvalidParameter,
                    Description = refused.MessageText + (refused.Detail == null ? "" : " " + refused.Detail)
                };
            }
            else
            {
                // Any other exception answers 500 with its own message as the description.
                detail = new QUASARENExceptionDetail
                {
                    ErrorCode = ExceptionErrorCode.Unknown,
                    Description = error.Message
                };
            }
            DiagnosticsSvc.Log(detail.ErrorCode + ": " + detail.Description);
            fault = Message.CreateMessage(version, null, detail);
            // The HttpResponseMessageProperty is how the reply carries its HTTP status and content
            // type; NotFound, for example, goes out as 404.
            var response = new HttpResponseMessageProperty { StatusCode = StatusOf(detail.ErrorCode) };
            response.Headers[HttpResponseHeader.ContentType] = "application/xml; charset=utf-8";
            fault.Properties[HttpResponseMessageProperty.Name] = response;
        }

        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase,
            Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        /// <summary>
        /// Every channel dispatcher of the host gets this handler, so errors on all of its
        /// endpoints arrive here.
        /// </summary>
        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            foreach (ChannelDispatcherBase dispatcher in serviceHostBase.ChannelDispatchers)
                ((ChannelDispatcher)dispatcher).ErrorHandlers.Add(this);
        }

        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }

        /// <summary>
        /// Added to each endpoint after WebHttpBehavior, whose formatters it wraps.
        /// </summary>
        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            // Each operation's formatter is replaced by a wrapper around it; a name found in
            // OpenOperations, matched exactly and case-sensitively, sets the wrapper's open flag.
            foreach (DispatchOperation operation in endpointDispatcher.DispatchRuntime.Operations)
                operation.Formatter = new RequestFormatter(operation.Formatter, OpenOperations.Contains(operation.Name));
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }

        /// <summary>
        /// Mono hands the error handlers only what an operation throws, wrapped in a
        /// TargetInvocationException; a request whose values do not convert or whose body does not
        /// parse would otherwise be answered with an empty 200. It is wrapped the same way as a 400.
        /// </summary>
        private class RequestFormatter : IDispatchMessageFormatter
        {
            private readonly IDispatchMessageFormatter m_inner;
            private readonly bool m_open;

            public RequestFormatter(IDispatchMessageFormatter inner, bool open)
            {
                m_inner = inner;
                m_open = open;
            }

            /// <summary>
            /// The caller check of every operation but the open ones, then the parameters.
            /// </summary>
            public void DeserializeRequest(Message message, object[] parameters)
            {
                try
                {
                    object request;
                    // The HTTP request property may be missing; the Authorization header is then
                    // passed as null, which Identify refuses with 401.
                    message.Properties.TryGetValue(HttpRequestMessageProperty.Name, out request);
                    DiagnosticsSvc.Log(message.Headers.To.ToString(), true);
                    // Identify throws a FaultException for an unknown caller, which the first
                    // catch below rewraps so that its 401 survives.
                    if (!m_open)
                        AuthenticationSvc.Identify(request == null ? null : ((HttpRequestMessageProperty)request).Headers["Authorization"]);
                    // Deserialization runs only after the caller is known, so a refused caller
                    // gets 401 even when its body is malformed.
                    m_inner.DeserializeRequest(WithDeleteBody(message), parameters);
                }
                catch (FaultException e)
                {
                    // A fault already carries its code; wrapping it in TargetInvocationException
                    // gives the shape Mono passes to the error handler, and ProvideFault unwraps
                    // it again.
                    throw new TargetInvocationException(e);
                }
                catch (Exception e)
                {
                    // Any other failure, such as a number that does not parse or XML the
                    // serializer rejects, becomes InvalidParameter, that is 400, with the original
                    // message.
                    throw new TargetInvocationException(Fault(ExceptionErrorCode.InvalidParameter, e.Message));
                }
            }

            /// <summary>
            /// Mono's HTTP channel reads no body for a DELETE (DeleteGroupEnrollment, DeleteGrants
            /// and DeletePrivileges take one); it is read here from the listener's request.
            /// </summary>
            private static Message WithDeleteBody(Message message)
            {
                object request;
                // Nothing is done unless the message arrived empty, came over HTTP as a DELETE and
                // runs inside an operation context; everything else passes through unchanged.
                if (!message.IsEmpty || !message.Properties.TryGetValue(HttpRequestMessageProperty.Name, out request)
                    || ((HttpRequestMessageProperty)request).Method != "DELETE" || OperationContext.Current == null)
                    return message;
                const BindingFlags field = BindingFlags.NonPublic | BindingFlags.Instance;
                object context = OperationContext.Current.RequestContext;
                // Reaches Mono's HttpListenerContext through the non-public fields context and ctx
                // of its request context objects; this relies on those field names.
                object info = context.GetType().GetField("context", field).GetValue(context);
                var listener = info.GetType().GetField("ctx", field).GetValue(info) as HttpListenerContext;
                // A DELETE that really has no body, or a context that is not an
                // HttpListenerContext, keeps the original empty message.
                if (listener == null || listener.Request.ContentLength64 <= 0)
                    return message;
                var body = new MemoryStream();
                // Copying into a MemoryStream and rewinding to 0 gives the XML reader the whole
                // body from its start.
                listener.Request.InputStream.CopyTo(body);
                body.Position = 0;
                var read = Message.CreateMessage(message.Version, null, XmlDictionaryReader.CreateTextReader(body, XmlDictionaryReaderQuotas.Max));
                read.Headers.To = message.Headers.To;
                // Address and properties are carried over from the empty message, then the body
                // format is set to XML so WebHttpBehavior's formatter deserializes it as XML.
                read.Properties.CopyProperties(message.Properties);
                read.Properties[WebBodyFormatMessageProperty.Name] = new WebBodyFormatMessageProperty(WebContentFormat.Xml);
                return read;
            }

            public Message SerializeReply(MessageVersion messageVersion, object[] parameters, object result)
            {
                return m_inner.SerializeReply(messageVersion, parameters, result);
            }
        }
    }
}
