using System.Data;

namespace MireRex.SMTPRedirect.ResportManager.CrystalReports.DataSources
{
    /// <summary>The data of the by-destination report: size and quantity per sent date and destination domain.</summary>
    public class dsByDestination : DataSet
    {
        public readonly DataTable Header;
        public readonly DataTable Captions;
        public readonly DataTable ByDestination;

        public dsByDestination() : base("dsByDestination")
        {
            Header = this.AddHeader();
            Captions = this.AddTable("Captions", "SentDate", "DestinationDomain", "Size", "Quantity");
            ByDestination = this.AddTable("ByDestination", "SentDate", "DestinationDomain", "Size", "Quantity");
        }
    }
}
