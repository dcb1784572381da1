/*
 * Declares a read-only reporting contract made of two GET queries. Each query is filtered by
 * organization, by a product or license type and by a time window, and is paged with skip and
 * take.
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
    public interface IReport
    {

		[OperationContract]
		[WebGet(UriTemplate = "DeviceUsage?organizationUID={organizationUID}&productGuid={productGuid}&timeBegin={timeBegin}&timeEnd={timeEnd}&skip={skip}&take={take}")]
		[Description("Retrieves a collection of DeviceUsageReport objects.")]
		List<DeviceUsageReport> GetDeviceUsage(
			string organizationUID, string productGuid,
			DateTime timeBegin, DateTime timeEnd,
			int skip, int take);

		/// <summary>
		/// Shares its template and result type with IDiagnostics.GetLicenseUsageReport, but takes
		/// no site or group filter.
		/// </summary>
		[OperationContract]
		[WebGet(UriTemplate = "LicenseUsage?organizationUID={organizationUID}&licenseTypeGuid={licenseTypeGuid}&timeBegin={timeBegin}&timeEnd={timeEnd}&skip={skip}&take={take}")]
		[Description("Retrieves a collection of LicenseUsage objects.")]
		List<LicenseUsage> GetLicenseUsage(
			string organizationUID, string licenseTypeGuid,
			DateTime timeBegin, DateTime timeEnd, int skip, int take);
	}
}
