using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace QUASAREN.Platform.Objects
{
	/// <summary>
	/// A session that ValidateCredentials started: its token for the Bearer header, the user and
	/// organization, the product and location, its expiry, and whether the password must change.
	/// A caller who signs each call in with Basic has no token.
	/// </summary>
	[DataContract]
	public class SessionInfo : IExtensibleDataObject
	{
		[DataMember(EmitDefaultValue = false)]
		public string SessionToken { get; set; }
		[DataMember]
		public int UserUID { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string Login { get; set; }
		[DataMember]
		public int OrganizationUID { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string OrganizationName { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public Guid? ProductGuid { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string Location { get; set; }
		[DataMember]
		public DateTime Created { get; set; }
		[DataMember]
		public DateTime Expires { get; set; }
		[DataMember]
		public PasswordChangeStatusEnum PasswordChangeStatus { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}
}
