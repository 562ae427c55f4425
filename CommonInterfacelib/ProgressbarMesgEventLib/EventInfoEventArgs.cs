/*
 * Carries either a progress record or a job status to event handlers; each constructor fills only
 * its own field, so the other getter returns null or the zero value JOB_STARTED.
 */
using System;

namespace CommonInterfacelib.ProgressbarMesgEventLib
{
    public class EventInfoEventArgs : EventArgs
    {
        private readonly Proinfo _eventData;
        private readonly JOB_STATUS _jobStatusEventData;

        public EventInfoEventArgs(Proinfo eventData)
        {
            _eventData = eventData;
        }

        public Proinfo GetEventData()
        {
            return _eventData;
        }

        public EventInfoEventArgs(JOB_STATUS jstatus)
        {
            _jobStatusEventData = jstatus;
        }

        public JOB_STATUS GetJobStatusEventData()
        {
            return _jobStatusEventData;
        }
    }
}
