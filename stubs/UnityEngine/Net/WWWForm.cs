// Stand-in for UnityEngine.WWWForm: form fields encoded as x-www-form-urlencoded, or multipart/form-data once binary data is added.
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWWForm
    {
        sealed class Field
        {
            public string name, fileName, mimeType;
            public byte[] contents;
        }

        readonly List<Field> fields = new List<Field>();
        readonly string boundary;
        bool containsFiles;

        public WWWForm()
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            char[] b = new char[40];
            for (int i = 0; i < b.Length; i++) b[i] = chars[System.Random.Shared.Next(chars.Length)];
            boundary = new string(b);
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            containsFiles = true;
            fields.Add(new Field { name = fieldName, contents = contents, fileName = fileName ?? "file.dat", mimeType = mimeType ?? "application/octet-stream" });
        }

        public Dictionary<string, string> headers
        {
            get
            {
                return new Dictionary<string, string>
                {
                    ["Content-Type"] = containsFiles ? "multipart/form-data; boundary=" + boundary : "application/x-www-form-urlencoded"
                };
            }
        }

        public byte[] data
        {
            get
            {
                MemoryStream stream = new MemoryStream();
                void Write(string s) { byte[] b = Encoding.UTF8.GetBytes(s); stream.Write(b, 0, b.Length); }
                for (int i = 0; i < fields.Count; i++)
                {
                    Field f = fields[i];
                    if (containsFiles)
                    {
                        Write("--" + boundary + "\r\nContent-Type: " + f.mimeType + "\r\nContent-disposition: form-data; name=\"" + f.name + "\"");
                        if (f.fileName != null) Write("; filename=\"" + f.fileName + "\"");
                        Write("\r\n\r\n");
                        stream.Write(f.contents, 0, f.contents.Length);
                        Write("\r\n");
                    }
                    else
                    {
                        Write((i > 0 ? "&" : "") + UnityWebRequest.EscapeURL(f.name) + "=" + UnityWebRequest.EscapeURL(Encoding.UTF8.GetString(f.contents)));
                    }
                }
                if (containsFiles) Write("--" + boundary + "--\r\n");
                return stream.ToArray();
            }
        }
    }
}
