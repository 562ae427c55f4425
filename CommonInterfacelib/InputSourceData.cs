using System;
using System.Collections.Generic;
using System.Linq;

namespace CommonInterfacelib
{
    public class InputSourceData<T>
    {
        public Queue<T> inQuee;
    }

    /// <summary>
    /// Static fields are per closed type T, so InputSourceDataQueue&lt;int&gt; and
    /// InputSourceDataQueue&lt;string&gt; have separate queues and counts.
    /// </summary>
    public class InputSourceDataQueue <T>{
        private static int maxQueueGetCount = 0;
        private static InputSourceData<T> inputQueue;

        /// <summary>
        /// This method creates the shared input queue.
        /// </summary>
        public static void InitializeInputQueue()
        {
            
            // Calling this again replaces the lock object and drops any elements still queued.
            inputQueue = new InputSourceData<T>();

        }

        public static void SetMaxQueueCount(int count)
        {
            maxQueueGetCount = count;
        }
        
        public static int GetMaxQueueCount()
        {
            return maxQueueGetCount;
        }

        /// <summary>
        /// This method is to push the T type queue with an element
        /// </summary>
        /// <param name="pObj"></param>
        public void push(T  pObj)
        {
            try
            {
                // Until InitializeInputQueue runs, pushed elements are dropped.
                if (inputQueue == null)
                {
                    return;
                }

                // Locks the holder rather than inQuee because Pop swaps inQuee to null.
                System.Threading.Monitor.Enter(inputQueue);
                try
                {
                   

                    if (inputQueue.inQuee == null)
                    {
                        inputQueue.inQuee = new Queue<T>();
                    }
                    inputQueue.inQuee.Enqueue(pObj);

                }
                finally
                {
                    System.Threading.Monitor.Exit(inputQueue);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// This method is to pop from the T type queue - waits until the queue holds at least the maximum queue count
        /// and returns that queue to process the files
        /// </summary>
        /// <returns></returns>
        public static Queue<T> Pop()
        {
            Queue<T> elements = null;

                do{
                try
                {
                    if (inputQueue == null)
                    {
                        // Before initialization this is caught below, and Pop keeps polling.
                        throw new Exception("input queue is empty");
                    }
                    System.Threading.Monitor.Enter(inputQueue);

                    try
                    {
                        // With a max count of 5, four elements keep Pop waiting; once five or more
                        // are queued, all of them are taken.
                        if (inputQueue.inQuee != null && inputQueue.inQuee.Count >= maxQueueGetCount)
                        {
                            elements = inputQueue.inQuee;
                            // The caller gets the whole queue, and the next push starts a fresh
                            // one.
                            inputQueue.inQuee = null;
                        }
                    }
                    finally
                    {
                        System.Threading.Monitor.Exit(inputQueue);
                    }
                }
                catch (Exception) {
                }

            if (elements == null)
                {
                    // Polls every 500 ms outside the lock so push can proceed.
                    System.Threading.Thread.Sleep(500);
                }

            }while (elements == null);

            return elements;
        }
    }
}
