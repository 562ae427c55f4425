/*
 * Passes built requests between threads through one static queue guarded by Monitor. push appends
 * a Request, Pop blocks until at least one is present and then takes the whole queue at once, and
 * isPoolEmpty checks whether work is waiting. setConversionCompleteState changes a request's type
 * from the default in-progress value to QBDT_CONVERSION_COMPLETED.
 */
namespace QBDTNextGen
{
    using System;
    using System.Threading;
    using System.Collections.Generic;

    using static Utilities.Logger;

    public class Request
    {
        public string rqxml;
        public string rqResponseType;
        public QBRequestType type;

        public Request()
        {
            this.type = QBRequestType.QBDT_CONVERSION_INPROGRESS;
        }

        /// <summary>
        /// Returns the same instance so the type can be changed inline, for example while pushing.
        /// </summary>
        public Request setConversionCompleteState()
        {
            this.type = QBRequestType.QBDT_CONVERSION_COMPLETED;
            return this;
        }
    }

    public class QBDTRequestQueue
    {
        /// <summary>
        /// Null until the first push, and null again after each Pop takes the queue.
        /// </summary>
        public Queue<Request> qbRqQueue;
    }
    
    public class QBRequestPool
    {        
        static QBDTRequestQueue qbQueue = new QBDTRequestQueue();

        /// <summary>
        /// Creates the queue on first use and enqueues under the lock. The 100 ms pause runs after
        /// the lock is released, so every push delays its caller. Exceptions are caught and
        /// dropped.
        /// </summary>
        public static void push(Request req)
        {
            LoggerInstance.LogMessage(string.Format("***waiting for queue lock"), MsgType.debug);
            try
            {
                Monitor.Enter(qbQueue);                
                LoggerInstance.LogMessage(string.Format("***Got Queue lock and pushing data to queue "), MsgType.debug);
                try
                {
                    if (null == qbQueue.qbRqQueue)
                    {
                        qbQueue.qbRqQueue = new Queue<Request>();
                    }

                    qbQueue.qbRqQueue.Enqueue(req);
                }
                finally
                {
                    Monitor.Exit(qbQueue);
                    LoggerInstance.LogMessage(string.Format("***lock released"), MsgType.debug);
                    Thread.Sleep(100);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Loops until it finds a non-empty queue, then returns that whole queue and sets the field
        /// to null, so later pushes start a new queue. While the queue is empty it waits 100 ms
        /// still holding the lock, which holds up push for that time. It never returns if nothing
        /// is pushed.
        /// </summary>
        public static Queue<Request> Pop()
        {
            Queue<Request> newQueue = null;
            while (null == newQueue)
            {
                try
                {
                    LoggerInstance.LogMessage(string.Format("***waiting for the Peachtree Queue lock"), MsgType.info);
                    Monitor.Enter(qbQueue);
                    LoggerInstance.LogMessage(string.Format("***lock aquired"), MsgType.info);
                    try
                    {
                        if (null != qbQueue.qbRqQueue && qbQueue.qbRqQueue.Count > 0)
                        {
                            if (qbQueue.qbRqQueue.Count > 0)
                            {
                                newQueue = qbQueue.qbRqQueue;
                                qbQueue.qbRqQueue = null;
                            }
                        }
                        else
                        {
                            LoggerInstance.LogMessage(string.Format("***data is not aviable in the queue, Queue is empty"), MsgType.info);
                            Thread.Sleep(100);
                        }
                    }
                    finally
                    {
                        Monitor.Exit(qbQueue);
                        LoggerInstance.LogMessage(string.Format("***lock released"), MsgType.info);
                    }
                }
                catch (Exception)
                {
                }
            }
            return newQueue;
        }

        /// <summary>
        /// True when the queue is null or has no items; false when it has items or when taking the
        /// lock throws.
        /// </summary>
        public static bool isPoolEmpty()
        {
            bool isstatus = false;

            try
            {
                Monitor.Enter(qbQueue);
                try
                {
                    if (null == qbQueue.qbRqQueue || (null != qbQueue.qbRqQueue && qbQueue.qbRqQueue.Count == 0))
                    {
                        LoggerInstance.LogMessage(string.Format("***pool is empty"), MsgType.info);
                        isstatus = true;
                    }
                }
                finally
                {
                    Monitor.Exit(qbQueue);
                }
            }
            catch (Exception)
            {
            }

            return isstatus;
        }
    }
}
