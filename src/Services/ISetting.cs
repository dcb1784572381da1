using System;
using System.ComponentModel;
using System.ServiceModel;
using System.ServiceModel.Web;
using QUASAREN.Platform.Objects;

namespace QUASAREN.Platform.Services
{
	/// <summary>
	/// Level and name are path segments, and objectId is an optional query value that selects whose
	/// setting is meant.
	/// </summary>
	[ServiceContract()]
	public interface ISetting
	{

		/// <summary>
		/// Retrieves a setting object, containing the settings value.
		/// </summary>
		/// <param name="name">Setting's name.</param>
		/// <param name="level">Organization, Site, Group, User, Product, System.</param>
		/// <param name="objectId">id of Organization, Group, or User.</param>
		/// <param name="include">options:  'names' to return a collection of setting names,
		/// 'coll' to return a collection of settingInfo values,
		/// 'value' to return only the value of the setting</param>
        [Description("Retrieve a setting object.")]
        [OperationContract]
        [WebGet(UriTemplate = "Settings/{level}/{name}?objectId={objectId}&include={include}")]
        Setting GetSetting(string name, string level, string objectId, string include);
		/// <summary>
		/// Updates an existing setting.
		/// </summary>
		/// <param name="name">Setting's name.</param>
		/// <param name="settingData">xml representation</param>
		/// <param name="level">Organization, Site, Group, User, Product, System.</param>
		/// <param name="objectId">id of Organization, Group, or User.</param>
        /// <returns>Number of records affected.</returns>
        [Description("Update (or create) a setting object.")]
        [OperationContract]
		[WebInvoke(Method = "POST", UriTemplate = "Settings/{level}/{name}?objectId={objectId}")]
		string SaveSetting(string name, string settingData, string level, string objectId);

		/// <summary>
		/// Deletes an existing setting.
		/// </summary>
		/// <param name="name">Setting's name.</param>
		/// <param name="level">Organization, Site, Group, User, Product, System.</param>
		/// <param name="objectId">id of Organization, Group, or User.</param>
		[Description("Deletes an existing setting object.")]
		[OperationContract]
		[WebInvoke(Method = "DELETE", UriTemplate = "Settings/{level}/{name}?objectId={objectId}")]
		void DeleteSetting(string name, string level, string objectId);
	}
}
