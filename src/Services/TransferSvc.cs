/*
 * Moves files in pieces as Base64 text, with the client writing or reading at a byte offset it
 * chooses. PathOf maps each xferGuid to one file in Program.FileFolder. Existing adds a NotFound
 * fault for reads of a file that is not there.
 */
using System;
using System.IO;

namespace QUASAREN.Platform.Services
{
    /// <summary>
    /// Chunked transfer of the files in the file folder, each named by its xferGuid.
    /// </summary>
    public class TransferSvc : ITransfer
    {
        internal static string PathOf(string xferGuid)
        {
            // The file is named by the parsed Guid's string form rather than the raw text, so
            // xferGuid must parse before any path is built.
            return Path.Combine(Program.FileFolder, Database.Guid(xferGuid, "xferGuid").ToString());
        }

        private static string Existing(string xferGuid)
        {
            string path = PathOf(xferGuid);
            if (!File.Exists(path))
                throw QUASARENErrorHandler.Fault(ExceptionErrorCode.NotFound, "File " + xferGuid + " was not found.");
            return path;
        }

        /// <summary>
        /// data is Base64 text; answers 0 for success.
        /// </summary>
        public int UploadFileChunk(string xferGuid, int offset, string data)
        {
            byte[] bytes;
            try
            {
                bytes = Convert.FromBase64String(data ?? "");
            }
            catch (FormatException)
            {
                throw QUASARENErrorHandler.Fault(ExceptionErrorCode.InvalidParameter, "data must be Base64 text.");
            }
            // OpenOrCreate does not truncate, so chunks may arrive in any order and overwrite in
            // place. A rewrite that is shorter than the file leaves the old tail in place.
            using (var file = new FileStream(PathOf(xferGuid), FileMode.OpenOrCreate, FileAccess.Write))
            {
                file.Position = offset;
                file.Write(bytes, 0, bytes.Length);
            }
            return 0;
        }

        public string DownloadFileChunk(string xferGuid, int offset, int bytesRequested)
        {
            using (var file = File.OpenRead(Existing(xferGuid)))
            {
                // The length is the smaller of the request and the bytes left, and never below 0.
                // For example, a 100-byte file read at offset 90 with a request of 50 gives 10
                // bytes, and offset 120 gives "".
                var bytes = new byte[Math.Max(0, Math.Min(bytesRequested, file.Length - offset))];
                file.Position = offset;
                int read = file.Read(bytes, 0, bytes.Length);
                return Convert.ToBase64String(bytes, 0, read);
            }
        }

        public long GetFileSize(string xferGuid)
        {
            return new FileInfo(Existing(xferGuid)).Length;
        }
    }
}
