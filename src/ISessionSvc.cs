/*
 * Declares session operations: close, refresh, list and clone. Refresh and Clone take no
 * parameters, so the session they act on comes from the request itself rather than from the URL.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;
using QUASAREN.Platform.Objects;

namespace QUASAREN.Platform
{
	[ServiceContract]
	public interface ISessionSvc
	{
		/// <summary>
		/// The token is sent in the query string of a DELETE rather than as a path segment.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "DELETE", UriTemplate = "Sessions?sessionToken={sessionToken}")]
		[Description("Closes the user session associated with the caller's session token.")]
		void CloseSession(string sessionToken);

		[OperationContract]
		[WebGet(UriTemplate = "Refresh")]
		[Description("Updates the expiration time of the token used in the call.")]
		SessionInfo RefreshSession();

		/// <summary>
		/// excludeExpiredSessions is bound as text, like the other three filters.
		/// </summary>
		[OperationContract]
		[WebGet(UriTemplate = "Sessions?productGuid={productGuid}&excludeExpiredSessions={excludeExpiredSessions}&login={login}&location={location}")]
		[Description("Returns a list of sessions")]
		List<SessionInfo> GetSessions(string productGuid, string excludeExpiredSessions, string login, string location);

		[OperationContract]
		[WebGet(UriTemplate = "Clone")]
		[Description("Creates a new session based on the calling user's session.")]
		string CloneSession();
	}
}
