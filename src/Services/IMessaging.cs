using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ServiceModel;
using System.ServiceModel.Web;
using QUASAREN.Platform.Objects;

namespace QUASAREN.Platform.Services
{
	/// <summary>
	/// Query and path values arrive as strings and are converted to the parameter types before the
	/// call runs.
	/// </summary>
	[ServiceContract]
	public interface IMessaging
	{
		/// <summary>
		/// Gets all the messages for the current user.
		/// </summary>
		/// <param name="skip">Repository.NotPassed for no skip; value otherwise.</param>
		/// <param name="take">Repository.NotPassed for no take; value otherwise.</param>
		[Description("Retrieves a collection of messages for the calling user.")]
		[OperationContract]
		[WebGet(UriTemplate = "Messages?acked={acked}&skip={skip}&take={take}")]
		List<Message> GetMessages(int acked, int skip, int take);

		/// <summary>
		/// Gets the message count for the current user.
		/// Accepted values are ('0', 'all',
		/// '-1','false', '1', 'true').
		/// </summary>
		[Description("Retrieves the number of messages for the calling user.")]
		[OperationContract]
		[WebGet(UriTemplate = "Messages/Count/{acked}")]
		int GetMessageCount(string acked);

		/// <summary>
		/// Sends a message.
		/// </summary>
		[Description("Sends a message to the specified recipients.")]
		[OperationContract]
		[WebInvoke(Method = "POST", UriTemplate = "Messages")]
		void SendMessage(MessageSendObject messageSendObject);

		/// <summary>
		/// Updates a message.
		/// </summary>
		[Description("Updates the status of a specified message.")]
		[OperationContract]
		[WebInvoke(Method = "PUT", UriTemplate = "Message/{MessageUID}/{setAck}")]
		void UpdateMessage(string MessageUID, string setAck);

		/// <summary>
		/// Sends an email.
		/// </summary>
		/// <param name="emailSendObject">email object</param>
		[Description("Sends an email to the specified recipients.")]
		[OperationContract]
		[WebInvoke(Method = "POST", UriTemplate = "Email")]
		int SendEmail(EmailSendObject emailSendObject);
	}
}
