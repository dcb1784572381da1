using System;
using System.Collections.ObjectModel;
using System.Net;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace QUASAREN.Platform
{
    /// <summary>
    /// Answers every error of a host with a QUASARENExceptionDetail body and an HTTP status taken
    /// from its ErrorCode. Mono has no WebFaultException, so services throw Fault(...) instead.
    /// </summary>
    public class QUASARENErrorHandler : IErrorHandler, IServiceBehavior, IEndpointBehavior
    {
        public static FaultException<QUASARENExceptionDetail> Fault(ExceptionErrorCode code, string description)
        {
            return new FaultException<QUASARENExceptionDetail>(
                new QUASARENExceptionDetail { ErrorCode = code, Description = description }, description);
        }

        public static HttpStatusCode StatusOf(ExceptionErrorCode code)
        {
            switch (code)
            {
                case ExceptionErrorCode.InvalidParameter: return HttpStatusCode.BadRequest;
                case ExceptionErrorCode.NotFound: return HttpStatusCode.NotFound;
                case ExceptionErrorCode.NotAuthenticated: return HttpStatusCode.Unauthorized;
                case ExceptionErrorCode.NotAuthorized: return HttpStatusCode.Forbidden;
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
            while (error is TargetInvocationException && error.InnerException != null)
                error = error.InnerException;
            QUASARENExceptionDetail detail;
            var known = error as FaultException<QUASARENExceptionDetail>;
            if (known != null)
                detail = known.Detail;
            else
            {
                detail = new QUASARENExceptionDetail
                {
                    ErrorCode = ExceptionErrorCode.Unknown,
                    Description = error.Message
                };
            }
            fault = Message.CreateMessage(version, null, detail);
            var response = new HttpResponseMessageProperty { StatusCode = StatusOf(detail.ErrorCode) };
            response.Headers[HttpResponseHeader.ContentType] = "application/xml; charset=utf-8";
            fault.Properties[HttpResponseMessageProperty.Name] = response;
        }

        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase,
            Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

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
            foreach (DispatchOperation operation in endpointDispatcher.DispatchRuntime.Operations)
                operation.Formatter = new RequestFormatter(operation.Formatter);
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

            public RequestFormatter(IDispatchMessageFormatter inner)
            {
                m_inner = inner;
            }

            public void DeserializeRequest(Message message, object[] parameters)
            {
                try
                {
                    m_inner.DeserializeRequest(message, parameters);
                }
                catch (Exception e)
                {
                    throw new TargetInvocationException(Fault(ExceptionErrorCode.InvalidParameter, e.Message));
                }
            }

            public Message SerializeReply(MessageVersion messageVersion, object[] parameters, object result)
            {
                return m_inner.SerializeReply(messageVersion, parameters, result);
            }
        }
    }
}
