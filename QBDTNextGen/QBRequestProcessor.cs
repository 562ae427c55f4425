/*
 * Sends qbXML request strings through ConnectionManager and gives the responses to ResponseParser.
 * The ProcessRequest overloads serialize an SdkRequestCreator and send it. On an empty response
 * they log and pass the same request to a RequestRegenerator, which is given this processor.
 * ResendRequest sends and parses but does not regenerate, and returns the response.
 * SendRequestToQB is the single send point: it writes the request and response to Responsewriter
 * under the response-type label, retries empty replies and turns any exception into null.
 */
using System;
using CommonInterfacelib.ProgressbarMesgEventLib;
using Utilities;
using QBDTNextGen.QBDTRequestCreator;
using System.Threading;
using QBDTNextGen;

namespace QBDTNextGen
{
    /// <summary>
    /// This is class which sends request to the QB
    /// </summary>
    public class QBRequestProcessor
    {
        /// <summary>
        /// Set once in the constructor; every send and version query goes through it.
        /// </summary>
        ConnectionManager ConManger = null;
        /// <summary>
        /// Constructor
        /// </summary>
        public QBRequestProcessor(ConnectionManager cmanger)
        {
            ConManger = cmanger;
        }

        /// <summary>
        /// Gets the QBXml version supported on the FenriVex desctop
        /// </summary>
        /// <returns></returns>
        public String GetQBDTXmlVersion()
        {
           return ConManger.GetMaxXMLVersion();
        }

        /// <summary>
        /// Processes the sdk request and send to required response parser to parse
        /// </summary>
        /// <param name="pSdkRequest"></param>
        public void ProcessRequest(SdkRequestCreator pSdkRequest)
        {
            // Logged to Responsewriter under the label "all".
            string response = SendRequestToQB("all", pSdkRequest.GetRquestAsString());
            if (!string.IsNullOrEmpty(response))
            {
                ResponseParser.ParseResponse(pSdkRequest, response);
            }
            else
            {
                Logger.LoggerInstance.LogMessage(string.Format("Error: response not received {0}", pSdkRequest.GetRquestAsString()), Logger.MsgType.Milestone);
                RequestRegenerator reqRegen = new RequestRegenerator(ConManger.GetMaxXMLVersion(),this);
                reqRegen.RegeneratRequest(pSdkRequest);
            }
        }
        
        public void ProcessRequest(SdkRequestCreator pSdkRequest,string requestType)
        {
            string request = pSdkRequest.GetRquestAsString();
            // Unlike the overload above, this skips sending entirely when the request string is
            // null.
            if (request != null)
            {
                string response = SendRequestToQB(requestType, request);
                if (!string.IsNullOrEmpty(response))
                {
                    ResponseParser.ParseResponse(pSdkRequest, response);
                }
                else
                {
                    Logger.LoggerInstance.LogMessage(string.Format("Error: response not received {0}", pSdkRequest.GetRquestAsString()), Logger.MsgType.Milestone);
                    RequestRegenerator reqRegen = new RequestRegenerator(ConManger.GetMaxXMLVersion(), this);
                    reqRegen.RegeneratRequest(pSdkRequest);
                }
            }
        }


        /// <summary>
        /// Resends the request to QB and parses the response
        /// </summary>
        /// <param name="pSdkRequest"></param>
        /// <returns></returns>
        public string ResendRequest(SdkRequestCreator pSdkRequest,string type)
        {
            // The response is returned so the caller can tell whether the resend worked; null or
            // empty means nothing was parsed.
            string response = SendRequestToQB(type, pSdkRequest.GetRquestAsString());
            if (!string.IsNullOrEmpty(response))
            {
                ResponseParser.ParseResponse(pSdkRequest, response);
            }
            else
            {
                Logger.LoggerInstance.LogMessage(string.Format("Error: response not received {0}", pSdkRequest.GetRquestAsString()), Logger.MsgType.Milestone);
            }
            return response;
        }

        /// <summary>
        /// Sends the request to QB and recevies the response.
        /// returns the response string
        /// </summary>
        /// <param name="data"> a string which contains the data required to be added/modified on the QB accountinc</param>
        /// <returns></returns>
        public string SendRequestToQB(string responseType,string data)
        {
            string response = null;
            try
            {
                Logger.LoggerInstance.LogMessage("Sending request to QB", Logger.MsgType.ConnectionManagerlogs);
                Logger.LoggerInstance.LogMessage("Please wait request is in progress...", Logger.MsgType.ConnectionManagerlogs);
                Responsewriter.WriteSection(responseType, "Request", data);
                // Up to 10 attempts, 100 ms apart. If the first two replies are empty and the
                // third has text, the loop breaks after two sleeps and two retry log lines. After
                // 10 empty replies the empty response is written and returned as it is.
                int count = 0;
                do
                {
                    response = ConManger.ProcessRequestFromQB(data);
                    // An empty reply when the application is not running and the SDK cannot be
                    // reopened publishes the error status and throws. The catch below then logs it
                    // and returns null, so callers treat it like no response.
                    if (string.IsNullOrEmpty(response) && !CompanyFileUpdater.QBIsRunning() && ConManger != null && !ConManger.OpenQBSDKNormally())//QB application was shutdown explicitly
                    {
                        PublichNotification.PublishJobStatus(JOB_STATUS.QB_TXNPROCESS_ERR);
                        throw new Exception("FenriVex Desktop closed unexpectedly");
                    }
                    if (!String.IsNullOrEmpty(response))
                    {
                        break;
                    }
                    Thread.Sleep(100);
                    count++;
                    Logger.LoggerInstance.LogMessage(string.Format("Error QB not responded properly , Resending request...{0}\n", count), Logger.MsgType.ConnectionManagerlogs);
                }
                while (count < 10);
                Responsewriter.WriteSection(responseType, "Response", response);
                Logger.LoggerInstance.LogMessage("Response received from the QB...", Logger.MsgType.ConnectionManagerlogs);
            }
            catch (Exception ex)
            {
                // The full request data is logged with the error message and the response-type
                // label.
                Logger.LoggerInstance.LogMessage(string.Format("###Error {0} sending request, request name {1} and message {2} : ", ex.Message, responseType, data), Logger.MsgType.Error);
                response = null;
            }
            return response;
        }

    }
}
