/*
 * Builds the untyped DataSet named "dsDescriptive" for the descriptive report and creates its six
 * tables in the constructor. Every column is added only by name through AddHeader and AddTable.
 * Each child table repeats MessageCode and MessageDateCode, and that pair is the only link back to
 * a Messages row, because no DataRelation is declared here.
 */
using System.Data;

namespace MireRex.SMTPRedirect.ResportManager.CrystalReports.DataSources
{
    /// <summary>The data of the descriptive report: one Messages row per message, with its destinations, attachments and embedded items.</summary>
    public class dsDescriptive : DataSet
    {
        /// <summary>
        /// Filled by AddHeader, and exposed as a readonly field so the report can reach it without
        /// looking it up by name.
        /// </summary>
        public readonly DataTable Header;
        public readonly DataTable Captions;
        public readonly DataTable Messages;
        public readonly DataTable MessageDestinations;
        public readonly DataTable MessageAttachments;
        public readonly DataTable EmbedItems;

        public dsDescriptive() : base("dsDescriptive")
        {
            Header = this.AddHeader();
            // Has one column for every Messages, destination, attachment and embedded-item field,
            // plus ValidationStatus, Recipients, Attachments and EmbedItems.
            Captions = this.AddTable("Captions", "MessageID", "SenderEmail", "SenderName", "BodyType", "Subject", "Message", "Handshake",
                "Authentication", "DestinationPermission", "Consistency", "SentDate", "MessageCode", "MessageDateCode", "Priority",
                "ReadNotification", "DeliveryNotification", "RecipientCode", "RecipientType", "RecipientEMail", "RecipientName",
                "AttachmentSequence", "AttachmentName", "AttachmentSize", "EmbedItemSequence", "EmbedItemName", "EmbedItemSize",
                "ValidationStatus", "Recipients", "Attachments", "EmbedItems");
            Messages = this.AddTable("Messages", "MessageID", "SenderEmail", "SenderName", "BodyType", "Subject", "Message", "Handshake",
                "Authentication", "DestinationPermission", "Consistency", "SentDate", "MessageCode", "MessageDateCode", "Priority",
                "ReadNotification", "DeliveryNotification");
            // Here the destination columns are named Type, EMail and Name, while Captions names
            // the same values RecipientType, RecipientEMail and RecipientName.
            MessageDestinations = this.AddTable("MessageDestinations", "MessageCode", "MessageDateCode", "RecipientCode", "Type", "EMail", "Name");
            MessageAttachments = this.AddTable("MessageAttachments", "MessageCode", "MessageDateCode", "Sequence", "Name", "Size");
            EmbedItems = this.AddTable("EmbedItems", "MessageCode", "MessageDateCode", "Sequence", "Name", "Size");
        }
    }
}
