using System;
using System.ComponentModel;
using System.ServiceModel;
using System.ServiceModel.Web;

using QUASAREN.Platform.Objects;

namespace QUASAREN.Platform.Services
{
	/// <summary>
	/// An interface supporting the authentication of a user or an application.
	/// </summary>
	[ServiceContract()]
	public interface IAuthentication
	{
		/// <summary>
		/// Retrieves a SessionInfo object which contains information about the requested session.
		/// If the request is not from a user (ie an application), the message headers must contain a password, but not a login or  location.
		/// If the request is not from an QUASAREN app (ie from server code), the caller is assumed to be an application (no need to supply a product guid).
		/// </summary>
		/// <param name="location">Where request originated</param>
		/// <param name="productGuid">QUASAREN Application originating the request</param>
		/// <param name="reliableReads">In a replicated scenario, use reliable backend. Ignored if replication is off.</param>
		/// <returns>SessionInfo object</returns>
		[Description("Verifies that the credentials passed in the authentication header of the request are valid. Returns an error code for success/fail.")]
		[OperationContract]
		[WebGet(UriTemplate = "ValidateCredentials?location={location}&productGuid={productGuid}&reliableReads={reliableReads}")]
		SessionInfo ValidateCredentials(string location, string productGuid, string reliableReads);

		/// <summary>
		/// Changes the password and/or the secret questions for the logon that is passed in the headers of the request.
		/// Requires current password to authentication request.
		/// </summary>
		/// <param name="newPwd">New password.</param>
		/// <returns>True if password was successfully changed, false if not.</returns>
		[Description("Changes the password for the login passed in the authentication header of the request.")]
		[OperationContract]
		[WebInvoke(UriTemplate = "ChangePassword", Method="POST")]
		bool ChangePassword(string newPwd);
	}
}
