/*
 * Offers one entry point for each report kind over a stored path. Each public method creates a
 * new, empty entity of the matching type (Messages, AnalyticalReport or ByDestinationReport). It
 * forwards every filter argument, in the same order, to that entity's GetData, appends the path
 * given to the constructor as the last argument, and returns the resulting list unchanged. The
 * path is the only state the class holds: it is set once in the constructor and read by every
 * call, so one instance serves any number of calls against the same path. No argument is checked,
 * rewritten or combined here.
 */
namespace MireRex.SMTPRedirect.DataAccessLayer
{
    using System;
    using System.Collections.Generic;
    using SD = System.Data;
    using SDC = System.Data.SqlClient;
    using MireRex.SMTPRedirect.DataAccessLayer.Entities;
    using MireRex.SMTPRedirect.DataAccessLayer.Entities.ReportEntities;

    /// <summary>
    /// Marked Serializable, so an instance can be serialized together with its only field, the
    /// stored path.
    /// </summary>
    [Serializable()]
    public class XMLManager
    {
        //Variables/Constants
        private string _xmlPath = null;

        //Constructors
        public XMLManager(string XMLPath)
        {
            // The path is stored as given, with no check that it is non-null, non-empty or points
            // anywhere. Nothing in the constructor reads it, so a bad value is not detected when
            // the object is created, only by whichever GetData call receives it.
            try
            {
                this._xmlPath = XMLPath;
            }
            catch (Exception oEx)
            {
                // The try block holds a single field assignment. Any exception would be passed on
                // to the caller unchanged.
                throw oEx;
            }
        }

        //Methods
        public List<MireRex.SMTPRedirect.DataAccessLayer.Entities.Messages> GetMessages(Boolean? IsHTMLBody = null,
                                                                                         String Subject = null,
                                                                                         Boolean? HandShakeStatus = null,
                                                                                         Boolean? AuthenticationStatus = null,
                                                                                         Boolean? RecipientsAllowedStatus = null,
                                                                                         Boolean? ConsistencyStatus = null,
                                                                                         DateTime? StartSentDate = null,
                                                                                         DateTime? EndSentDate = null,
                                                                                         Boolean IncludeAttachments = false,
                                                                                         Boolean IncludeAttachmentsFile = false,
                                                                                         Boolean? ReadNotification = null,
                                                                                         Boolean? DeliveryNotification = null,
                                                                                         List<String> OriginatingUsers = null,
                                                                                         List<String> DestinationEMailDomains = null,
                                                                                         List<short> Priorities = null,
                                                                                         Boolean IsSourceXML = false,
                                                                                         Boolean IsReportLanguageEN = true)
        {
            // Every filter is optional. The nullable ones default to null, the two attachment
            // flags and IsSourceXML default to false, and IsReportLanguageEN defaults to true. All
            // of them reach Messages.GetData exactly as the caller passed them, because this
            // method does not interpret any of them. Only this method takes IncludeAttachments and
            // IncludeAttachmentsFile; the two report methods have no such parameters.
            try
            {
                //Declarinng and getting messages
                Entities.Messages oMessages = new Entities.Messages();
                // A fresh Messages instance is made for each call and is not kept, so nothing
                // carries over between calls. The arguments are matched to GetData by position,
                // and several neighbouring parameters share the type Boolean?. Swapping two of
                // them would still compile but would filter on the wrong field, so this list must
                // stay in the exact order of GetData's parameters.
                List<Entities.Messages> lstReport = oMessages.GetData
                                                (IsHTMLBody,
                                                 Subject,
                                                 HandShakeStatus,
                                                 AuthenticationStatus,
                                                 RecipientsAllowedStatus,
                                                 ConsistencyStatus,
                                                 StartSentDate,
                                                 EndSentDate,
                                                 IncludeAttachments,
                                                 IncludeAttachmentsFile,
                                                 ReadNotification,
                                                 DeliveryNotification,
                                                 OriginatingUsers,
                                                 DestinationEMailDomains,
                                                 Priorities,
                                                 IsSourceXML,
                                                 IsReportLanguageEN,
                                                 this._xmlPath
                                                );
                // The list is returned exactly as GetData produced it: it is not copied, sorted or
                // filtered here.
                return lstReport;
            }
            catch (Exception oEx)
            {
                // Exceptions from GetData are passed to the caller. This method never substitutes
                // null or an empty list for a failure.
                throw oEx;
            }
        }

        /// <summary>
        /// Follows the same pattern as GetMessages but produces AnalyticalReport rows. It forwards
        /// fifteen filter arguments, without the two attachment flags, and appends the stored path.
        /// </summary>
        public List<MireRex.SMTPRedirect.DataAccessLayer.Entities.ReportEntities.AnalyticalReport> GetAnalyticalReport(Boolean? IsHTMLBody = null,
                                                                                                                         String Subject = null,
                                                                                                                         Boolean? HandShakeStatus = null,
                                                                                                                         Boolean? AuthenticationStatus = null,
                                                                                                                         Boolean? RecipientsAllowedStatus = null,
                                                                                                                         Boolean? ConsistencyStatus = null,
                                                                                                                         DateTime? StartSentDate = null,
                                                                                                                         DateTime? EndSentDate = null,
                                                                                                                         Boolean? ReadNotification = null,
                                                                                                                         Boolean? DeliveryNotification = null,
                                                                                                                         List<String> OriginatingUsers = null,
                                                                                                                         List<String> DestinationEMailDomains = null,
                                                                                                                         List<short> Priorities = null,
                                                                                                                         Boolean IsSourceXML = false,
                                                                                                                         Boolean IsReportLanguageEN = true)
        {
            try
            {
                //Declarinng and getting messages
                Entities.ReportEntities.AnalyticalReport oReport = new Entities.ReportEntities.AnalyticalReport();
                // Here ReadNotification and DeliveryNotification come directly after EndSentDate,
                // while in GetMessages the two attachment flags sit between them. Each call must
                // follow the parameter order of its own GetData, not the order used by the other
                // methods in this class.
                List<Entities.ReportEntities.AnalyticalReport> lstReport = oReport.GetData
                                                (IsHTMLBody,
                                                 Subject,
                                                 HandShakeStatus,
                                                 AuthenticationStatus,
                                                 RecipientsAllowedStatus,
                                                 ConsistencyStatus,
                                                 StartSentDate,
                                                 EndSentDate,
                                                 ReadNotification,
                                                 DeliveryNotification,
                                                 OriginatingUsers,
                                                 DestinationEMailDomains,
                                                 Priorities,
                                                 IsSourceXML,
                                                 IsReportLanguageEN,
                                                 this._xmlPath
                                                );
                // Returned as GetData built it, with no further processing.
                return lstReport;
            }
            catch (Exception oEx)
            {
                // Failures from AnalyticalReport.GetData reach the caller unchanged.
                throw oEx;
            }
        }

        /// <summary>
        /// Has exactly the same parameters and defaults as GetAnalyticalReport, so callers can
        /// switch between the two report kinds without changing their arguments. The rows are
        /// produced by ByDestinationReport.GetData instead.
        /// </summary>
        public List<MireRex.SMTPRedirect.DataAccessLayer.Entities.ReportEntities.ByDestinationReport> GetByDestinationReport(Boolean? IsHTMLBody = null,
                                                                                                                         String Subject = null,
                                                                                                                         Boolean? HandShakeStatus = null,
                                                                                                                         Boolean? AuthenticationStatus = null,
                                                                                                                         Boolean? RecipientsAllowedStatus = null,
                                                                                                                         Boolean? ConsistencyStatus = null,
                                                                                                                         DateTime? StartSentDate = null,
                                                                                                                         DateTime? EndSentDate = null,
                                                                                                                         Boolean? ReadNotification = null,
                                                                                                                         Boolean? DeliveryNotification = null,
                                                                                                                         List<String> OriginatingUsers = null,
                                                                                                                         List<String> DestinationEMailDomains = null,
                                                                                                                         List<short> Priorities = null,
                                                                                                                         Boolean IsSourceXML = false,
                                                                                                                         Boolean IsReportLanguageEN = true)
        {
            try
            {
                //Declaring and getting messages
                Entities.ReportEntities.ByDestinationReport oReport = new Entities.ReportEntities.ByDestinationReport();
                // Arguments are forwarded in declaration order with the stored path last, exactly
                // as in the other two methods. A new entity is created for each call, just as
                // there.
                List<Entities.ReportEntities.ByDestinationReport> lstReport = oReport.GetData
                                                (IsHTMLBody,
                                                 Subject,
                                                 HandShakeStatus,
                                                 AuthenticationStatus,
                                                 RecipientsAllowedStatus,
                                                 ConsistencyStatus,
                                                 StartSentDate,
                                                 EndSentDate,
                                                 ReadNotification,
                                                 DeliveryNotification,
                                                 OriginatingUsers,
                                                 DestinationEMailDomains,
                                                 Priorities,
                                                 IsSourceXML,
                                                 IsReportLanguageEN,
                                                 this._xmlPath
                                                );
                // The list is handed back unchanged, so any ordering or grouping comes from
                // GetData.
                return lstReport;
            }
            catch (Exception oEx)
            {
                // As in the other methods, a failure is passed on and never turned into a return
                // value.
                throw oEx;
            }
        }
    }
}
