/*
 * Builds a file upload as form parts. The constructor reads a whole file into memory and adds
 * three parts through AddPart: the file body, the full path and the name without extension.
 * GetMultipartFormData turns one part into bytes, writing a header plus the raw bytes for a
 * FileParameter and CRLF-prefixed text for any other value. If the file does not exist, no parts
 * are added.
 */
using System;
using System.IO;
using System.Text;
using RestSharp.Compact;
using Newtonsoft.Json;

namespace Brimeto.SCS900.Data.DataManagement
{
    [JsonObject(MemberSerialization.OptIn)]
    public class TAMFileAttachment : VSObject
    {
        private static readonly Encoding Encoding = Encoding.UTF8;

        /// <summary>
        /// Holds the bytes and optional name and content type of a binary part; the shorter
        /// constructors pass null for the values they lack.
        /// </summary>
        public class FileParameter
        {
            public byte[] File { get; set; }

            public string FileName { get; set; }

            public string ContentType { get; set; }

            public FileParameter(byte[] file) : this(file, null) { }

            public FileParameter(byte[] file, string filename) : this(file, filename, null) { }

            public FileParameter(byte[] file, string filename, string contenttype)
            {
                File = file;
                FileName = filename;
                ContentType = contenttype;
            }
        }

        public TAMFileAttachment(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                FileInfo finfo = new FileInfo(fileName);
                FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                byte[] file = new byte[fs.Length];
                fs.Read(file, 0, file.Length);
                fs.Close();

                // The order of these calls sets the order of the parts; the full path, not only
                // the file name, is what goes into the header's filename.
                AddPart(GetMultipartFormData("filePart", new FileParameter(file, fileName)));
                AddPart(GetMultipartFormData("fileNamePart", fileName));
                AddPart(GetMultipartFormData("namePart", Path.GetFileNameWithoutExtension(fileName)));
            }
        }

        private static byte[] GetMultipartFormData(string boundary, object body)
        {
            System.IO.Stream formDataStream = new System.IO.MemoryStream();

            FileParameter param = body as FileParameter;
            if (param != null)
            {
                FileParameter fileToUpload = (FileParameter)body;
                // The format uses only argument {1}, so the filename is the FileParameter's name
                // or, when that is null, the part name passed as boundary; the header always says
                // application/octet-stream.
                string header = string.Format("Content-Type: application/octet-stream\r\nContent-Disposition: form-data; name=\"file\"; filename=\"{1}\"\r\n\r\n", boundary, (fileToUpload.FileName ?? boundary), (fileToUpload.ContentType ?? "application/octet-stream"));

                formDataStream.Write(Encoding.GetBytes(header), 0, Encoding.GetByteCount(header));
                formDataStream.Write(fileToUpload.File, 0, fileToUpload.File.Length);
            }
            else
            {
                // Any non-file body is turned into text by string.Format and prefixed with CRLF,
                // for example "namePart" with "report" gives "\r\nreport".
                string postData = string.Format("\r\n{1}", boundary, body);
                formDataStream.Write(Encoding.GetBytes(postData), 0, Encoding.GetByteCount(postData));
            }

            // Rewinds the memory stream so everything written is copied out into the returned
            // array.
            formDataStream.Position = 0;
            byte[] formData = new byte[formDataStream.Length];
            formDataStream.Read(formData, 0, formData.Length);
            formDataStream.Close();

            return formData;
        }
    }
}
