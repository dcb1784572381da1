using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace QUASAREN.Platform.Objects
{
	/// <summary>
	/// A user's credentials.
	/// </summary>
	[DataContract]
	public class CredentialCollection : IExtensibleDataObject
	{
		[DataMember]
		public List<CredentialNTLM> NTLMCredentials { get; set; }
		[DataMember]
		public List<CredentialToken> TokenCredentials { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}

	/// <summary>
	/// A Windows account (Username in a domain) that signs its user in through TrustedAuthentication.
	/// </summary>
	[DataContract]
	public class CredentialNTLM : IExtensibleDataObject
	{
		[DataMember]
		public int UID { get; set; }
		[DataMember]
		public int UserUID { get; set; }
		[DataMember]
		public int DomainUID { get; set; }
		[DataMember]
		public string Username { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}

	/// <summary>
	/// A new NTLM credential.
	/// </summary>
	[DataContract(Name = "CredentialNTLM")]
	public class CredentialNTLMPost : IExtensibleDataObject
	{
		[DataMember(IsRequired = true)]
		public int UserUID { get; set; }
		[DataMember(IsRequired = true)]
		public int DomainUID { get; set; }
		[DataMember(IsRequired = true)]
		public string Username { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}

	/// <summary>
	/// Changes only the members that were sent.
	/// </summary>
	[DataContract(Name = "CredentialNTLM")]
	public class CredentialNTLMPut : IExtensibleDataObject
	{
		[DataMember(EmitDefaultValue = false)]
		public int? DomainUID { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string Username { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}

	/// <summary>
	/// A token that signs its user in through TrustedAuthentication.
	/// </summary>
	[DataContract]
	public class CredentialToken : IExtensibleDataObject
	{
		[DataMember]
		public int UID { get; set; }
		[DataMember]
		public int UserUID { get; set; }
		[DataMember]
		public string Token { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}

	/// <summary>
	/// A new token credential.
	/// </summary>
	[DataContract(Name = "CredentialToken")]
	public class CredentialTokenPost : IExtensibleDataObject
	{
		[DataMember(IsRequired = true)]
		public int UserUID { get; set; }
		[DataMember(IsRequired = true)]
		public string Token { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}

	/// <summary>
	/// Changes only the members that were sent.
	/// </summary>
	[DataContract(Name = "CredentialToken")]
	public class CredentialTokenPut : IExtensibleDataObject
	{
		[DataMember(EmitDefaultValue = false)]
		public string Token { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}
}
