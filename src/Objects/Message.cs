/*
 * Message is a stored message from one user to another. MessageSendObject carries one subject and
 * text addressed to a list of recipient UIDs.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace QUASAREN.Platform.Objects
{
	/// <summary>
	/// A message to one user, acknowledged or not.
	/// </summary>
	[DataContract]
	public class Message : IExtensibleDataObject
	{
		[DataMember]
		public int UID { get; set; }
		[DataMember]
		public int SenderUserUID { get; set; }
		[DataMember]
		public int RecipientUserUID { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string SubjectText { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string MessageText { get; set; }
		[DataMember]
		public DateTime DateSent { get; set; }
		/// <summary>
		/// Null until the message is acknowledged, and left out of the output while null.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public DateTime? DateAcknowledged { get; set; }
		/// <summary>
		/// Keeps incoming members this class does not declare, so they are written back on the next
		/// serialization.
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }
	}

	/// <summary>
	/// A message to send to users, as EmailSendObject is a mail.
	/// </summary>
	[DataContract]
	public class MessageSendObject : IExtensibleDataObject
	{
		/// <summary>
		/// IsRequired makes deserialization fail when the list is absent; an empty list still
		/// passes.
		/// </summary>
		[DataMember(IsRequired = true)]
		public List<int> RecipientUserUIDs { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string SubjectText { get; set; }
		[DataMember(IsRequired = true)]
		public string MessageText { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}
}
