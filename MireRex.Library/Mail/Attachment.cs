/*
 * Extends the framework mail attachment and keeps its own copy of the attachment's name, raw bytes
 * and file path beside what the base holds. Each constructor passes its input to the base and then
 * fills these fields, reading a file when only a path is known or draining the given stream
 * through StreamHelper. Paths are stored with forward slashes turned into backslashes, and the
 * file name part becomes the name. GetUpdatedAttachment later builds a fresh framework attachment
 * from these fields, preferring the bytes over the path.
 */
using System;

namespace MireRex.Library.Mail
{
    public class Attachment : System.Net.Mail.Attachment
    {
        private string _name = null;
        private byte[] _data = null;
        private string _location = null;

        /// <summary>
        /// The base reads from a stream StreamHelper builds over data, while data itself is kept as
        /// Data.
        /// </summary>
        public Attachment(string name, byte[] data)
        : base(new Streams.StreamHelper().GetStream(ref data), name)
        {
            try
            {
                _name = name;
                _data = data;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The base stream comes from location, yet a non-null data wins as Data; only when data is
        /// null is the file at location read.
        /// </summary>
        public Attachment(String name, byte[] data, String location)
            : base(new Streams.StreamHelper().GetStream(location), name)
        {
            try
            {
                _name = name;
                // C:/a/b.txt is stored as C:\a\b.txt; the base constructor still received the path
                // as given.
                _location = location.Replace("/", "\\");
                if (data != null)
                {
                    _data = data;
                }
                else
                {
                    _data = System.IO.File.ReadAllBytes(_location);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public Attachment(string location) 
            : base (location)
        {
            try
            {
                _location = location.Replace("/", "\\");
                _name = System.IO.Path.GetFileName(_location);
                _data = System.IO.File.ReadAllBytes(_location);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public Attachment(System.IO.Stream contentStream, System.Net.Mime.ContentType contentType) 
            :base (contentStream, contentType)
        {
            try
            {
                // With only a content type there is no name to keep, so CurrentName is a temporary
                // file name from the IO.File helper, with "tmp" passed in.
                _name = new IO.File().GetTemporaryFileName("tmp");
                _data = new Streams.StreamHelper().ReadToEnd(ref contentStream, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public Attachment(System.IO.Stream contentStream, string name)
            : base (contentStream,name)
        {
            try
            {
                _name = name;
                _data = new Streams.StreamHelper().ReadToEnd(ref contentStream, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public Attachment(string location, System.Net.Mime.ContentType contentType)
            :base(location,contentType)
        {
            try
            {
                _location = location.Replace("/", "\\");
                _name = System.IO.Path.GetFileName(_location);
                _data = System.IO.File.ReadAllBytes(_location);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public Attachment(string location, string mediaType)
            : base(location, mediaType)
        {
            try
            {
                _location = location.Replace("/", "\\");
                _name = System.IO.Path.GetFileName(_location);
                _data = System.IO.File.ReadAllBytes(_location);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public Attachment(System.IO.Stream contentStream, string name, string mediaType)
            : base(contentStream, name, mediaType)
        {
            try
            {
                _name = name;
                _data = new Streams.StreamHelper().ReadToEnd(ref contentStream, true);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Held apart from the base Name, so setting it leaves the name the base attachment reports
        /// unchanged.
        /// </summary>
        public string CurrentName
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public byte[] Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
            }
        }

        /// <summary>
        /// Setting a path reloads everything: the name becomes its file name and Data the file's
        /// bytes. A null value throws before any field changes, while a missing file throws after
        /// the path and name have already changed.
        /// </summary>
        public string Location
        {
            get
            {
                return _location;
            }
            set
            {
                _location = value.Replace("/", "\\");
                _name = System.IO.Path.GetFileName(_location);
                Data = System.IO.File.ReadAllBytes(_location);
            }
        }

        /// <summary>
        /// Prefers Data, falling back to the file at Location when Data is null; the new attachment
        /// takes the base Name, not CurrentName. If building it throws, this instance itself is
        /// returned.
        /// </summary>
        public System.Net.Mail.Attachment GetUpdatedAttachment()
        {
            System.Net.Mail.Attachment result = null;
            Streams.StreamHelper helper = null;
            try
            {
                helper = new Library.Streams.StreamHelper();
                if (Data != null)
                {
                    result = new System.Net.Mail.Attachment(helper.GetStream(ref _data), Name);
                }
                else
                {
                    result = new System.Net.Mail.Attachment(helper.GetStream(Location), Name);
                }
            }
            catch (Exception)
            {
                result = this;
            }
            return result;

        }

        /// <summary>
        /// Any failure in the SQL.Utility conversion gives null rather than an exception.
        /// </summary>
        public string GetBynaryString()
        {
            string result = null;
            SQL.Utility utility = null;
            try
            {
                utility = new SQL.Utility();
                result = utility.ConvertByteArrayToVarbinary(Data);
            }
            catch (Exception)
            {
                result = null;
            }
            return result;
        }
    }
}
