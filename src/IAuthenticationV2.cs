/*
 * Declares the REST contract for credential checks and password maintenance. WCF binds each
 * UriTemplate variable to the parameter with the same name. A parameter not named in its template,
 * such as newPwd in both POST operations, is read from the request body. Password reset spans two
 * routes: a GET on PasswordResetKey naming the login, then a POST to PasswordResetKey/{key}
 * carrying the new password.
 */
using System;
using System.ComponentModel;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;
using QUASAREN.Platform.Objects;

namespace QUASAREN.Platform
{
	[ServiceContract]
	public interface IAuthenticationV2
	{
		/// <summary>
		/// reliableReads is bound as text, so the contract does no parsing of it; the
		/// QUASARENReliableReads header key carries a name for the same idea.
		/// </summary>
		[OperationContract]
		[WebGet(UriTemplate = "ValidateCredentials?location={location}&productGuid={productGuid}&reliableReads={reliableReads}")]
		[Description("Verifies that the credentials passed in the authentication header of the request are valid. Returns an error code for success/fail.")]
		SessionInfo ValidateCredentials(string location, string productGuid, string reliableReads);

		[OperationContract]
		[WebInvoke(UriTemplate = "ChangePassword", Method="POST")]
		[Description("Changes the password for the login passed in the authentication header of the request.")]
		bool ChangePassword(string newPwd);

		/// <summary>
		/// Returns void, so no result can come back in a response body.
		/// </summary>
		[OperationContract]
		[WebGet(UriTemplate = "PasswordResetKey?quasarenLogin={quasarenLogin}")]
		[Description("Gets the password reset key. If a key has already been generated you can call this again to check the SMTP message status. On followup calls if users email changed SMTP message willbe resent.")]
		void GetPasswordResetKey(string quasarenLogin);

		[OperationContract]
		[WebInvoke(UriTemplate="PasswordResetKey/{key}", Method="POST")]
		[Description("This validates that the password meets all of the password rules, and changes the password for the calling user.")]
		void PostPasswordResetKey(string key, string newPwd);

		/// <summary>
		/// The rules can be looked up two ways: by a reset key in the path, or by a login in the
		/// query string as below.
		/// </summary>
		[OperationContract]
		[WebGet(UriTemplate="PasswordRules/{key}")]
		[Description("Gets the Password rules for an organization.")]
		PasswordRules GetPasswordRulesByKey(string key);

		[OperationContract]
		[WebGet(UriTemplate="PasswordRules?quasarenLogin={quasarenLogin}")]
		[Description("Gets the Password rules for the organization of the user.")]
		PasswordRules GetPasswordRulesByLogin(string quasarenLogin);

	}
}
