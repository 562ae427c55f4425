/*
 * Publishes progress records and job status changes through two static events that every instance
 * shares. Subscribers attach through the custom accessors. Publishing works by constructing an
 * instance with a Proinfo or a JOB_STATUS, and the constructor raises the matching event on the
 * caller's thread before it returns. The created object holds no state of its own.
 */
using System;
using System.Collections.Generic;

namespace CommonInterfacelib.ProgressbarMesgEventLib
{
    public class JobStatusPublishingCalss
    {
        public delegate void ProgressBarEventHandler(object sender, EventInfoEventArgs e);

        public delegate void JobStatusInfoEventHandler(object sender, EventInfoEventArgs e);

        /// <summary>
        /// Null means no handlers; the field is shared by every thread and every instance.
        /// </summary>
        private static ProgressBarEventHandler m_EventProgressBar = null;

        private static JobStatusInfoEventHandler m_EventJobStatus = null;

        public static event ProgressBarEventHandler OnProEvent
        {
            add
            {
                ProgressBarEventHandler eventHandler = m_EventProgressBar;
                ProgressBarEventHandler actual;
                // Compare-and-swap loop: the combined delegate is built from a snapshot and stored
                // only if the field still holds that snapshot; otherwise CompareExchange returns
                // the newer value and the loop retries with it, so concurrent subscriptions are
                // not lost.
                do
                {
                    actual = eventHandler;
                    ProgressBarEventHandler newHadler = (ProgressBarEventHandler)Delegate.Combine(actual, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref m_EventProgressBar, newHadler, actual);
                } while (eventHandler != actual);
            }
            remove
            {
                ProgressBarEventHandler eventHandler = m_EventProgressBar;
                ProgressBarEventHandler actual;
                do
                {
                    actual = eventHandler;
                    // Delegate.Remove drops the last matching entry, returns the same list when
                    // value is absent, and returns null once the last handler goes, so the loop
                    // still ends after one successful exchange.
                    ProgressBarEventHandler newHadler = (ProgressBarEventHandler)Delegate.Remove(actual, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref m_EventProgressBar, newHadler, actual);
                } while (eventHandler != actual);
            }
        }

        public static event JobStatusInfoEventHandler OnJobStatusEvent
        {
            add
            {
                JobStatusInfoEventHandler eventHandler = m_EventJobStatus;
                JobStatusInfoEventHandler actual;
                do
                {
                    actual = eventHandler;
                    JobStatusInfoEventHandler newHadler = (JobStatusInfoEventHandler)Delegate.Combine(actual, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref m_EventJobStatus, newHadler, actual);
                } while (eventHandler != actual);
            }
            remove
            {
                JobStatusInfoEventHandler eventHandler = m_EventJobStatus;
                JobStatusInfoEventHandler actual;
                do
                {
                    actual = eventHandler;
                    JobStatusInfoEventHandler newHadler = (JobStatusInfoEventHandler)Delegate.Remove(actual, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref m_EventJobStatus, newHadler, actual);
                } while (eventHandler != actual);
            }
        }

        public JobStatusPublishingCalss(Proinfo stb)
        {
            if (m_EventProgressBar != null)
            {
                EventInfoEventArgs args = new EventInfoEventArgs(stb);
                // Handlers run in subscription order on this thread; an exception from one skips
                // the rest and propagates out of the constructor.
                m_EventProgressBar(this, args);
            }
        }

        public JobStatusPublishingCalss(JOB_STATUS jStatus)
        {
            if (m_EventJobStatus != null)
            {
                EventInfoEventArgs args = new EventInfoEventArgs(jStatus);
                m_EventJobStatus(this, args);
            }
        }
        
    }
}
