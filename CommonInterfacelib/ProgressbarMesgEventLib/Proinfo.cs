/*
 * Defines the job states, the progress record and a static helper that publishes both.
 * PublichNotification builds a Proinfo from a step value, message, status and error and hands it
 * to JobStatusPublishingCalss, whose constructor raises the progress event. PublishJobStatus
 * raises the status event instead.
 */
namespace CommonInterfacelib.ProgressbarMesgEventLib
{
    /// <summary>
    /// Many names share one number, for example OK, INPROGRESS and JOB_INPROCESS are all 1.
    /// Comparisons therefore treat them as one state, and a switch cannot hold separate cases for
    /// two aliases.
    /// </summary>
    public enum JOB_STATUS { JOB_SHOW_COMPANY_NAME = -2, JOB_NOT_STARTED = -1, JOB_STARTED = 0, JOB_IN_PROGRES = 1, JOB_CANCEL = 2, JOB_ERROR = 3, JOB_SHOW_MESSAGE = 4, JOB_SHOW_MESSAGE_OK_WARNING = 5, JOB_SHOW_MESSAGE_OK_ERROR = 6, JOB_CRITICAL_INPROGRESS = 7, JOB_CRITICAL_OVER = 8, JOB_COMPLETED_WITH_SUCCESS = 9, JOB_COMPLETED_WITH_ERROR = 10, JOB_SHOW_QB_COMPANY_NAME = 11, JOB_EXIT_WINDOW = 12,
        // Names used by the other parts for the same states
        JOB_START = JOB_STARTED, JOB_INPROCESS = JOB_IN_PROGRES, JOB_IN_PROCESS = JOB_IN_PROGRES, INPROGRESS = JOB_IN_PROGRES, Job_Running = JOB_IN_PROGRES, OK = JOB_IN_PROGRES,
        JOB_CANCELED = JOB_CANCEL, JOB_ABORTED = JOB_CANCEL, JOB_COMPLETED = JOB_COMPLETED_WITH_SUCCESS, JOB_FINISHED = JOB_COMPLETED_WITH_SUCCESS,
        JOB_FAILED = JOB_COMPLETED_WITH_ERROR, JOB_FIALED = JOB_COMPLETED_WITH_ERROR, JOB_STOP = JOB_EXIT_WINDOW,
        /// <summary>
        /// Members without a value count on from SEND, so COMPANYFILE_PATAH is 20 and
        /// JOB_WRITE_RESPONSE_FILE shares it; PROGRESS_BLOCK restarts the count at 21, making
        /// NO_DISK_SPACE 23.
        /// </summary>
        SEND = 13, QB_TXNPROCESS_ERR, SERIOUS_ERROR_TERMINATE, JAVA_FAILED, PROMPT_USER_INPUT, JOB_NORMAL, JOB_NO_PROGRESS, COMPANYFILE_PATAH,
        JOB_WRITE_RESPONSE_FILE = COMPANYFILE_PATAH, PROGRESS_BLOCK = 21, PROGRESS_UNBLOCK, NO_DISK_SPACE, }


    public static class PublichNotification
    {
        public static void PublishProgressBarMesg(double strep, string umesg, JOB_STATUS jstatus, string error)
        {
            Proinfo stb = new Proinfo(strep, umesg);
            stb.ErrorMsg = error;
            stb.JobStatus = jstatus;

            new JobStatusPublishingCalss(stb);
        }

        // a progress step with an optional message, as the QBO converter publishes it
        public static void PublishProgressBarMesg(double strep, string umesg = null)
        {
            // Uses INPROGRESS, the same value as JOB_IN_PROGRES, as the status and leaves the
            // error null.
            PublishProgressBarMesg(strep, umesg, JOB_STATUS.INPROGRESS, null);
        }

        public static void PublishJobStatus(JOB_STATUS jstatus)
        {
            new JobStatusPublishingCalss(jstatus);
        }


     
    }
    
    public class Proinfo
    {
        private double _prSteps;
        private string _userMesg;
        private string _errorMesg;
        private JOB_STATUS _jobState;

        public Proinfo(double proSteps, string mesg)
        {
            _prSteps = proSteps;
            _userMesg = mesg;
        }

        public double ProSteps
        {
            get { return _prSteps; }
        }

        public string UserMsg
        {
            get { return _userMesg; }
        }

        public string ErrorMsg
        {
            get { return _errorMesg; }
            set { _errorMesg = value; }
        }

        public JOB_STATUS JobStatus
        {
            get { return _jobState; }
            set { _jobState = value; }
        }
    }
}
