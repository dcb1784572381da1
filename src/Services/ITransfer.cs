using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.ComponentModel;

namespace QUASAREN.Platform.Services
{
	/// <summary>
	/// Chunked transfer: callers move a file in pieces identified by xferGuid and offset; the
	/// offset is an int, so files past about 2 GB cannot be addressed.
	/// </summary>
	[ServiceContract()]
	public interface ITransfer
	{

		/// <summary>
		/// Transfers one chunk of the file and writes it to the receiving file.
		/// </summary>
		/// <param name="xferGuid">Path and name of the file to receive.</param>
		/// <param name="offset">Position in the receiving file to write the data.</param>
		/// <param name="data">ByteArray the data to be received.</param>
		/// <returns>0 for success.</returns>
        [Description("Sends a chunk of bytes to the QUASAREN server.  The bytes belong in the file specified by the xferGuid, and should be written to the offset position in the file.")]
		[OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "Files/{xferGuid}?offset={offset}")]
        int UploadFileChunk(string xferGuid, int offset, string data);

		/// <summary>
		/// Transfers one chunk of the file in question.
		/// </summary>
		/// <param name="xferGuid">Path and name of the file to send.</param>
		/// <param name="offset">Position to start copying from.</param>
		/// <param name="bytesRequested">How much (at most) to retrieve.</param>
		/// <returns>ByteArray of the chunk the client requested.</returns>
        [Description("Downloads a chunk of bytes from QUASAREN for the file specified by the xferGuid.  BytesRequested number of bytes are retrieved from position offset in the file.")]
		[OperationContract]
        [WebGet(UriTemplate = "Files/{xferGuid}?offset={offset}&bytesRequested={bytesRequested}")]
		string DownloadFileChunk(string xferGuid, int offset, int bytesRequested);

		/// <summary>
		/// Returns the size of the file in question.
		/// </summary>
		/// <param name="xferGuid">Path and name of the file to find the size of.</param>
		/// <returns>Size of the file in bytes.</returns>
        [Description("Returns the size of the file on the QUASAREN server that is specified by the xferGuid.")]
		[OperationContract]
        [WebGet(UriTemplate = "Files/{xferGuid}/Size")]
		long GetFileSize(string xferGuid);

	}



}
