using System;
using System.Collections.Generic;
using System.Threading;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// Waits for a named mutex on construction and releases it on Dispose
    /// </summary>
    public class WaitMutex : IDisposable
    {
        /// <summary>
        /// Who the mutex excludes
        /// </summary>
        public enum MutexRangeCode
        {
            /// <summary>Every process on the machine</summary>
            Machine,
            /// <summary>The threads of this program</summary>
            Application
        }

        /// <summary>Mutexes of the Application range by name</summary>
        private static readonly Dictionary<string, Mutex> s_ApplicationMutexes = new Dictionary<string, Mutex>();

        /// <summary>Mutex held</summary>
        private Mutex m_Mutex;
        /// <summary>Whether this instance owns the mutex object</summary>
        private bool m_OwnsMutex;

        /// <summary>
        /// Waits for the mutex of that name across the machine
        /// </summary>
        /// <param name="inName">Mutex name</param>
        public WaitMutex(string inName)
            : this(inName, MutexRangeCode.Machine)
        {
        }

        /// <summary>
        /// Waits for the mutex of that name in the range
        /// </summary>
        /// <param name="inName">Mutex name</param>
        /// <param name="inMutexRange">Range</param>
        public WaitMutex(string inName, MutexRangeCode inMutexRange)
        {
            if (inMutexRange == MutexRangeCode.Machine)
            {
                m_Mutex = new Mutex(false, @"Global\" + inName);
                m_OwnsMutex = true;
            }
            else
            {
                lock (s_ApplicationMutexes)
                {
                    if (!s_ApplicationMutexes.TryGetValue(inName, out m_Mutex))
                    {
                        m_Mutex = new Mutex(false);
                        s_ApplicationMutexes.Add(inName, m_Mutex);
                    }
                }
            }

            try
            {
                m_Mutex.WaitOne();
            }
            catch (AbandonedMutexException)
            {
                // The holder ended without releasing it; the mutex now belongs to this thread.
            }
        }

        /// <summary>
        /// Releases the mutex
        /// </summary>
        public void Dispose()
        {
            m_Mutex.ReleaseMutex();
            if (m_OwnsMutex)
            {
                m_Mutex.Dispose();
            }
        }
    }
}
