/*
 * Declares one GET operation that checks the request's credentials and returns a SessionInfo.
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
	public interface ITrustedAuthentication
	{
		/// <summary>
		/// Same route as IAuthenticationV2.ValidateCredentials, but without the reliableReads query
		/// variable.
		/// </summary>
		[OperationContract]
		[WebGet(UriTemplate = "ValidateCredentials?location={location}&productGuid={productGuid}")]
		[Description("Verifies that the credentials passed in the authentication header of the request are valid. Returns an error code for success/fail.")]
		SessionInfo ValidateCredentials(string location, string productGuid);
	}
}
