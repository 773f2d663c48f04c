/*
 * Holds a named byte array for embedding in mail, and turns it into a mail attachment or, through
 * SQL.Utility, into a varbinary string. Both conversions catch every exception and return null
 * instead.
 */
using System;
using System.Net.Mail;
using MireRex.Library.Streams;
using MireRex.Library.SQL;

namespace MireRex.Library.Mail
{
    public class EmbedItem
    {
        private string _name = null;
        private byte[] _data = null;
        private string _id = null;

        public EmbedItem(string name, byte[] data)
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

        public string Name
        {
            set { _name = value; }
            get { return _name; }
        }

        public byte[] Data { 
            set { 
                _data = value; 
            }
            get { 
                return _data; 
            }
        }

        public string ID { set { _id = value; } get { return _id; } }

        internal System.Net.Mail.Attachment GetUpdatedAttachment()
        {
            System.Net.Mail.Attachment attachment = null;
            StreamHelper utilities = null;
            try
            {
                utilities = new StreamHelper();
                // _data is passed by ref, so GetStream may replace the array this item holds; Name
                // also becomes the attachment's file name.
                attachment = new System.Net.Mail.Attachment(utilities.GetStream(ref _data), Name);
                // The body refers to the item by its name (Mailer.Send puts the name in place of the ID).
                attachment.ContentId = Name;
            }
            catch (Exception)
            {
                // Any exception while building the attachment yields null rather than being
                // thrown, so callers must check the result before use.
                attachment = null;
            }
            return attachment;
        }

        public string GetBynaryString()
        {
            string binaryString = null;
            SQL.Utility utilities = null;
            try
            {
                utilities = new SQL.Utility();
                binaryString = utilities.ConvertByteArrayToVarbinary(Data);
            }
            catch (Exception)
            {
                // As in GetUpdatedAttachment, a failed conversion comes back as null rather than
                // an exception.
                binaryString = null;
            }
            return binaryString;
        }
    }
}
