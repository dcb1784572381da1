using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ServiceModel;
using System.ServiceModel.Web;
using QUASAREN.Platform.Objects;

namespace QUASAREN.Platform.Services
{
	/// <summary>
	/// Each operation is exposed over web HTTP; the UriTemplate is the public route, so renaming it
	/// breaks existing callers.
	/// </summary>
	[ServiceContract()]
	public interface IConfiguration
	{
		/// <summary>
		/// Returns information about a loaded instance of the QUASAREN web service.
		/// </summary>
		[Description("Checks server status and returns time.")]
		[OperationContract]
		[WebGet(UriTemplate="Status")]
		PlatformStatus Status();

		/// <summary>
		/// Returns the URL to which DSS should be redirected after logon to PowerShare.
		/// </summary>
		/// <param name="institutionCode">InstitutionCode in question.</param>
		/// <param name="productGuid">Product that is requesting the redirect.</param>
		/// <returns>URL of DSS.</returns>
		[Description("Returns a configured redirect string for the specified product.")]
		[OperationContract]
		[WebGet(UriTemplate="Redirects/{institutionCode}/{productGuid}")]
		string GetRedirect(string institutionCode, string productGuid);

		/// <summary>
		/// Returns a list of loadables.
		/// </summary>
		[Description("Gets a collection of loadables.")]
		[OperationContract]
		[WebGet(UriTemplate="Loadables")]
		List<LoadableInfo> GetLoadables();

		/// <summary>
		/// If the QUASAREN service is up then HttpOk is automatically returned from this call.
		/// </summary>
		[Description("An API that returns HttpOk as long as the QUASAREN service is up.")]
		[OperationContract]
		[WebGet(UriTemplate = "IsAlive")]
		void IsAlive();
	}
}
