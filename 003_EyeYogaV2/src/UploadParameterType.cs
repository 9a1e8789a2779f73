/*
 * Holds the settings for one file upload. The constructor sets the field name to "file", UTF-8
 * encoding and an empty parameter dictionary, and leaves the URL, file name and stream null.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

public class UploadParameterType
{
    public UploadParameterType()
    {
        FileNameKey = "file";
        Encoding = Encoding.UTF8;
        PostParameters = new Dictionary<string, string>();
    }

    public string Url { get; set; }

    public string FileNameKey { get; set; }

    public string FileNameValue { get; set; }

    public Encoding Encoding { get; set; }

    public Stream UploadStream { get; set; }

    public IDictionary<string, string> PostParameters { get; set; }
}
