using System.Data;

namespace MireRex.SMTPRedirect.ResportManager.CrystalReports.DataSources
{
    /// <summary>The data of the analytical report: size and quantity per sent date and sender.</summary>
    public class dsAnalytical : DataSet
    {
        public readonly DataTable Header;
        public readonly DataTable Captions;
        public readonly DataTable Analytical;

        public dsAnalytical() : base("dsAnalytical")
        {
            Header = this.AddHeader();
            Captions = this.AddTable("Captions", "SentDate", "SenderEmail", "Size", "Quantity");
            Analytical = this.AddTable("Analytical", "SentDate", "SenderEmail", "Size", "Quantity");
        }
    }
}
