/*
 * Holds the service's settings as static, process-wide fields that any code can read or overwrite:
 * outbound SMTP account details, reload and listening options, sender and destination permission
 * rules, and logging of sent mail to SQL or XML. The fields start unset rather than with defaults.
 */
using System;
using System.Collections.Generic;

using MireRex.Library;
using MireRex.Library.SQL;

namespace MireRex.SMTPRedirect.Common.Service
{
    public static class Parameters
    {
        /// <summary>
        /// Nullable types start as null, so a setting that was never assigned can be told apart
        /// from an explicit false or zero.
        /// </summary>
        public static String REAL_SMTP_SENDER             = null;
        public static String REAL_SMTP_SERVER             = null;
        public static Int32? REAL_SMTP_PORT               = null;
        public static Boolean? REAL_SMTP_SSL              = null;
        public static String REAL_SMTP_USER               = null;
        public static String REAL_SMTP_PASSWORD           = null;

        public static Boolean? SERVICE_AUTO_RELOAD_CONFIGURATION = null;
        public static Int32?   SERVICE_AUTO_RELOAD_SERVICE_EVERY = null;
        public static Int32?   SERVICE_RELOAD_INTERVAL           = null;
        public static Int32?   SERVICE_LISTENING_PORT            = null;

        public static Boolean? PERMISSION_ACTIVATE_SENDER_CONTROL   = null;
        public static Boolean? PERMISSION_ALLOW_USERS_FROM_DOMAIN   = null;
        public static String   PERMISSION_DOMAIN_NAME               = null;
        /// <summary>
        /// Lists start empty rather than null, so callers can add entries or iterate over them
        /// before any configuration has been loaded.
        /// </summary>
        public static List<String>  PERMISSION_LIST_USERS           = new List<String>();
        public static Boolean? PERMISSION_ACTIVATE_DESTINATION_CONTROL = null;
        public static Boolean? PERMISSION_ACTIVATE_ALLOWED_DOMAIN_LIST = null;
        public static List<String> PERMISSION_ALLOWED_DOMAINS          = new List<String>();

        public static Boolean? PERMISSION_ACTIVATE_DENIED_DOMAIN_LIST = null;
        public static List<String> PERMISSION_DENIED_DOMAINS          = new List<String>();

        // Mails sent
        public static Boolean?    LOG_ACTIVATE_LOG       = null;
        public static Boolean?    LOG_SAVE_ATTACHMENTS   = null;
        public static Boolean?    LOG_TYPE_SQL           = null;
        /// <summary>
        /// Starts as a new empty instance rather than null, unlike the other settings.
        /// </summary>
        public static ConnectionString LOG_SQL_SERVER    = new ConnectionString();
        public static String      LOG_XML_PATH           = null;
    }
}
