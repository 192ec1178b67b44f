/*
 * Buffers action logs in a queue that is kept across restarts through a cache file, and hands them
 * to the network layer in JSON batches. Push keeps timestamps strictly increasing and enqueues the
 * log. It then asks NetworkManager to send if three seconds have passed since the last batch, ten
 * logs are waiting, or the current category is INIT, unless the network is not connected.
 * PopToJsonString drains up to ten entries and records the send time. SaveLogFile writes whatever
 * remains back to the cache.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PRIVORA.Data
{

    public class ActionLogQueue
    {

        private Queue<ActionLog> LogQueue;
        /// <summary>
        /// Batch size for PopToJsonString, and also the queue length that triggers a send in Push.
        /// </summary>
        private const int DEQUEUE_SIZE = 10;
        /// <summary>
        /// Last timestamp handed out, so that no two queued logs share a time or go backwards.
        /// </summary>
        private long preTimeMill = 0;
        private long sendTimeMill = 0;

        /// <summary>
        /// 장기간 넷트워크 불능 상태일 경우 대비
        /// 저장된 파일에서 로딩한다
        /// </summary>
        public ActionLogQueue()
        {
            // A null result, meaning no usable cache, falls back to an empty queue.
            LogQueue = FileIO.Deserialize<Queue<ActionLog>>("logcache.log");
            if (LogQueue == null)
            {
                LogQueue = new Queue<ActionLog>();
            }
            Debug.Log("Saved Log List Count = " + LogQueue.Count);
        }

        /// <summary>
        /// 로그큐에 데이터를 저장한다
        /// </summary>
        /// <param name="log"></param>
        public void Push(ActionLog log)
        {
            // Example: with preTimeMill at 5000, a log stamped 5000 or earlier is restamped 5001;
            // a log stamped 6000 keeps its time and becomes the new mark.
            if (preTimeMill >= log.TimeMillis)
            {
                preTimeMill += 1;
                log.TimeMillis = preTimeMill;
            }
            else
            {
                preTimeMill = log.TimeMillis;
            }

            LogQueue.Enqueue(log);

            // sendTimeMill starts at 0, so the first push always passes the time test.
            if ((sendTimeMill + 3000L) < Util.CurrentTimeMillis || LogQueue.Count >= DEQUEUE_SIZE || NetworkManager.CURRENT_CATEGORY.Equals(ActionLog.CATEGORY.INIT))
            {
                if (NetworkManager.instance.State != NetworkManager.Status.NOT_CONNECTED) // 네트워크 상태가 비정상이면 notification 상태 변경
                {
                    NetworkManager.instance.SetActionLog();
                }
            }
        }

        /// <summary>
        /// 현재 LogQueue를 로그파일에 저장한다
        /// </summary>
        public void SaveLogFile()
        {
            FileIO.Serialize("logcache.log", LogQueue);
        }

        /// <summary>
        /// 큐에서 로그를 하나씩 꺼내어 Json 포멧의 String으로 변환한다
        /// </summary>
        /// <returns></returns>
        public string PopToJsonString()
        {
            // Dequeues at most ten; an empty queue yields "[]" and still updates sendTimeMill.
            int count = Mathf.Min(LogQueue.Count, DEQUEUE_SIZE);
            string jsonString = "[";
            for (int i = 0; i < count; i++)
            {
                ActionLog log = LogQueue.Dequeue();
                if (i > 0)
                {
                    jsonString += ",";
                }
                // Extra is escaped as a JSON string literal, while type and time are written
                // unquoted.
                jsonString += "{\"enum\":" + log.type + ",\"extra\":" + Newtonsoft.Json.JsonConvert.ToString(log.Extra) + ",\"time\":" + log.TimeMillis + "}";

            }
            jsonString += "]";
            sendTimeMill = Util.CurrentTimeMillis;
            return jsonString;
        }


    }
}
