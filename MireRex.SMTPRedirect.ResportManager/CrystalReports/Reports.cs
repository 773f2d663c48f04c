using CrystalDecisions.CrystalReports.Engine;

namespace MireRex.SMTPRedirect.ResportManager.CrystalReports
{
    /// <summary>The descriptive report, over a dsDescriptive.</summary>
    public class crDescriptive : ReportDocument
    {
    }

    /// <summary>The analytical report, over a dsAnalytical.</summary>
    public class crAnalytical : ReportDocument
    {
    }

    /// <summary>The by-destination report, over a dsByDestination.</summary>
    public class crByDestination : ReportDocument
    {
    }
}
