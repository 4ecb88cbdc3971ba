using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Monitor;

namespace lorrevia.com.UCS.Common
{
    /// <summary>
    /// One event log entry as a watcher read it
    /// </summary>
    public class EventLogData
    {
        /// <summary>Occurred time</summary>
        private UTCDateTime m_OccurredTime;
        /// <summary>Log name</summary>
        private string m_LogName;
        /// <summary>Entry type</summary>
        private EventLogTypeCode m_EntryType;
        /// <summary>Source</summary>
        private string m_Source;
        /// <summary>Message code</summary>
        private long m_MessageCD;
        /// <summary>Message</summary>
        private string m_Message;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="inOccurredTime">Occurred time</param>
        /// <param name="inLogName">Log name</param>
        /// <param name="inEntryType">Entry type</param>
        /// <param name="inSource">Source</param>
        /// <param name="inMessageCD">Message code</param>
        /// <param name="inMessage">Message</param>
        public EventLogData(UTCDateTime inOccurredTime, string inLogName, EventLogTypeCode inEntryType, string inSource, long inMessageCD, string inMessage)
        {
            m_OccurredTime = inOccurredTime;
            m_LogName = inLogName;
            m_EntryType = inEntryType;
            m_Source = inSource;
            m_MessageCD = inMessageCD;
            m_Message = inMessage;
        }

        /// <summary>Occurred time</summary>
        public UTCDateTime OccurredTime
        {
            get { return m_OccurredTime; }
        }

        /// <summary>Log name</summary>
        public string LogName
        {
            get { return m_LogName; }
        }

        /// <summary>Entry type</summary>
        public EventLogTypeCode EntryType
        {
            get { return m_EntryType; }
        }

        /// <summary>Source</summary>
        public string Source
        {
            get { return m_Source; }
        }

        /// <summary>Message code</summary>
        public long MessageCD
        {
            get { return m_MessageCD; }
        }

        /// <summary>Message</summary>
        public string Message
        {
            get { return m_Message; }
        }
    }
}
