/*
 * Stores analytics events in an append-only log file and sends them in batches from a background
 * thread. After each acknowledged batch, its end offset goes into a commit file, so unsent events
 * survive a restart. Append writes a newline plus the JSON message and queues a record holding its
 * end offset. The constructor replays the log from the last committed offset to rebuild that
 * queue. The worker drops unparsable replayed entries, then repeatedly calls EmitSubmission, which
 * sends up to MAX_LOGS messages and commits and dequeues them on success.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Threading;

using Object = System.Object;

using UnityEngine;
using Newtonsoft.Json.Linq;

namespace PELTARO
{
	public class SLSEventLogger
	{
        /// <summary>
        /// Largest batch size. When more records are queued than this, EmitSubmission returns true
        /// and the worker retries after 100 ms instead of idling.
        /// </summary>
        public const int MAX_LOGS = 200;
        /// <summary>
        /// Idle wait in milliseconds, counted in 1000 ms sleeps, so 30000 gives at most 30 sleeps.
        /// </summary>
        public const int SUBMIT_INTERVAL = 30000;

		private object pendingLogsLockObject = new object();
		private List<EventRecord> m_pendingLogs = new List<EventRecord>();

		private string logFilePath;
		private string commitFilePath;
		private FileStream logFileStream;
		private FileStream commitFileStream;

		private long lastCommitLength = 0;
		private bool hasPendingLogs = false;
        private bool onSending = false;

        private EventSubmmitHandler m_submitHandler;

        private PELTARONetworkStatus m_networkReachability;

		public bool running = true;
		/// <summary>
		/// Marked volatile because Flush sets it on the caller's thread while the worker polls it.
		/// </summary>
		private volatile bool m_needFlush = false;

		private object logFileStreamLock = new object();

        public SLSEventLogger(string filePath, EventSubmmitHandler submitHandler)
        {
            m_networkReachability = NetworkManager.instance.getNetworkStatus();
            NetworkManager.instance.evtNetworkReachabilityChanged += Instance_evtNetworkReachabilityChanged;
            m_submitHandler = submitHandler;

            logFilePath = filePath + ".log";
            commitFilePath = filePath + ".commitlog";

			logFileStream = File.Open (logFilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read);
			long logFileLength = logFileStream.Length;

			try
			{
				commitFileStream = File.Open (commitFilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read);
				// The commit file is a sequence of 4-byte offsets, and only the newest one counts.
				// Seeking to the end makes WriteLogPos append after it.
				lastCommitLength = ReadLastInt(commitFileStream);
				commitFileStream.Seek (0, SeekOrigin.End);
			} 
			catch (Exception e) {
                Debug.LogError ("read commitFile failed:" + e.Message);
				lastCommitLength = 0;
			}

			if (logFileLength > lastCommitLength) {
                long streamPosition = lastCommitLength;
				logFileStream.Seek (streamPosition, SeekOrigin.Begin);

				using (StreamReader sr = new StreamReader(logFileStream))
				{
					while (true)
					{
						string line = sr.ReadLine();
                        // StreamReader buffers ahead, so the end of this line is counted from its
                        // UTF-8 bytes; the next line starts after its newline.
                        long lineEnd = streamPosition + (line == null ? 0 : Encoding.UTF8.GetByteCount(line));
                        // The 1 is for the newline. Example: with committed offset 0 and log bytes
                        // "\n{a}", the empty first line ends at 0 and the next line starts at 1.
                        // "{a}" then ends at 1+3=4, the same Pos that Append gave it.
                        streamPosition = lineEnd + 1;

                        if (string.IsNullOrEmpty(line))
						{
							if (line == null)
							{
								Debug.Log("Log Ends");
								break;
							}
							else
							{
								continue;
							}
						}
						else if (line.EndsWith ("}")) {
                            EventRecord record = new EventRecord { Pos = lineEnd, Message = line };
                            m_pendingLogs.Add(record);
                        }
                    }
				}

				int count = m_pendingLogs.Count;
				Debug.Log ("Pending LogsCount:" + count);

				// Disposing the StreamReader closed the log stream, so the stream is reopened and
				// moved to the end for appending.
				logFileStream.Close();
				logFileStream = File.Open (logFilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read);
				logFileStream.Seek (0, SeekOrigin.End);
			} 
			else {
				Debug.Log ("Pending LogsCount: 0 clean files");
				logFileStream.Close();
				commitFileStream.Close ();
				// Everything has been committed, so FileMode.Create truncates both files and
				// offsets restart at 0.
				logFileStream = File.Open (logFilePath, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
                commitFileStream = File.Open(commitFilePath, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
            }

			Thread submissionThread = new Thread (SubmissionWorker);
			submissionThread.Start();
        }

        private void Instance_evtNetworkReachabilityChanged(PELTARONetworkStatus status)
        {
            m_networkReachability = status;
        }

        private void SubmissionWorker()
		{
            //delete invliad pre event.
            for (int i = m_pendingLogs.Count - 1; i >= 0; --i)
			{
                EventRecord record = m_pendingLogs[i];
                if (record == null)
                {
                    continue;
                }

                String log = record.Message;
                if (log == null || log.Length <= 0)
                {
                    continue;
                }

                try
                {
                    JObject jsonObject = JObject.Parse(log);
                }
                catch(Exception _)
                {
                    m_pendingLogs.RemoveAt(i);
                }
            }

            while (running) {
                
				if (m_networkReachability == PELTARONetworkStatus.NotReachable)
				{
					Thread.Sleep(100);
					continue;
				}

				bool getMoreLogs = false;

				try
				{
					getMoreLogs = EmitSubmission();
				}
				catch (Exception e)
				{
                    Debug.LogError(e.Message);
				}

				if (getMoreLogs) {
                    Thread.Sleep(100);
                    continue;
                }

				// Cleared before the wait, so only a Flush made after this point ends the wait
				// early.
				m_needFlush = false;

				// wait for messages to pile up if we're not forcing a flush
				for (int timer = 0; !m_needFlush && (timer < SUBMIT_INTERVAL); timer += 1000)
				{
					Thread.Sleep (1000);
				}
			}
		}

		/// <summary>
		/// Reads the last complete 4-byte int and ignores a trailing partial write. Example: length
		/// 10 gives ((10/4)-1)*4 = 4, so bytes 4 to 7 are read.
		/// </summary>
		private int ReadLastInt(FileStream fs)
		{
			if (fs.Length == 0)
			{
				return 0;
			}

			Int64 pos = ((fs.Length / 4) - 1) * 4;
			byte[] buf = new byte[4];
			fs.Seek (pos, SeekOrigin.Begin);
			fs.Read (buf, 0, 4);
			return System.BitConverter.ToInt32 (buf, 0);
		}

		/// <summary>
		/// The leading newline matches how the constructor splits lines. Pos is the position after
		/// the write, which is the message's end offset.
		/// </summary>
		public void Append(Dictionary<string, string> kvs)
		{
			if (kvs == null || kvs.Count == 0)
			{
				return;
			}

			string jsonMessage = JsonHelper.jsonEncode (kvs);

			byte[] bytes = Encoding.UTF8.GetBytes(jsonMessage);

			if (!logFileStream.CanWrite)
			{
                Debug.LogError("logfile stream can not write");
				return;
			}

			lock(logFileStreamLock)
			{
				logFileStream.WriteByte ((byte)'\n');
				logFileStream.Write (bytes, 0, bytes.Length);
			}

            EventRecord record = new EventRecord () {
				Pos = logFileStream.Position,
				Message = jsonMessage
			};

			lock(pendingLogsLockObject)
			{
				m_pendingLogs.Add (record);
			}
		}

		public void Close()
		{
            Debug.Log("SLSLogger close :" + m_pendingLogs.Count);
            running = false;
			logFileStream?.Close();
			commitFileStream?.Close();
		}

        /// <summary>
        /// Returns true when a send is already in flight or more than MAX_LOGS records wait. It
        /// takes the oldest records, so endpos is the end of the last one taken.
        /// </summary>
        public bool EmitSubmission()
		{
            if (onSending)
            {
                return true;
            }

			int msgCounts = 0;

			lock(pendingLogsLockObject)
			{
				msgCounts = m_pendingLogs.Count;
			}

			if (msgCounts == 0)
			{
				return false;
			}

            onSending = true;

			List<string> sendingLogs = new List<string> ();
			Int64 endpos = 0;
			bool getMorePendingLogs = false;

			lock(pendingLogsLockObject)
			{
				for (int i = 0; i < msgCounts; ++i)
				{
					if (i >= MAX_LOGS)
					{
						getMorePendingLogs = true;
						break;
					}

                    EventRecord record = m_pendingLogs[i];
                    endpos = record.Pos;
                    string line = record.Message;
					sendingLogs.Add (line);
				}
			}

			string msg = string.Join (",", sendingLogs);
            int sendMsgCount = sendingLogs.Count;

			if (m_submitHandler != null) {
				m_submitHandler.Submit (msg, success => {
					if (success) {
						// Committing endpos means a restart replays only what follows this batch.
						WriteLogPos (commitFileStream, (int)endpos);

                        lock(pendingLogsLockObject) {
							// Removes the sent count from the front; records appended in the
							// meantime stay queued.
							this.m_pendingLogs.RemoveRange(0, sendMsgCount);
						}

						Debug.Log ("EventGA Sending Done, count:" + sendMsgCount);

					}
					else {
						// The failed records stay queued and are resent in the next batch.
						Debug.Log ("EventGA Sending Logs Failed, count:" + sendMsgCount);
					}

					// Cleared only here, so no second batch starts until the handler reports back.
					this.onSending = false;
				});
			}
				
			return getMorePendingLogs;
		}

		void WriteLogPos(FileStream fs, int pos)
		{
			// BitConverter's byte order matches what ReadLastInt reads back. Flush pushes the
			// offset to disk at once.
			byte[] buf = BitConverter.GetBytes(pos);
			if (fs.CanWrite) {
				fs.Write (buf, 0, 4);
				fs.Flush ();
			}
			else {
				Debug.LogError ("Stream can no write");
			}
		}

		public void Flush()
		{
			this.m_needFlush = true;
		}

        public class EventRecord
        {
            public Int64 Pos { get; set; }
            public string Message { get; set; }
        }

        public interface EventSubmmitHandler
        {
            /// <summary>
            /// Receives the comma-joined batch and must call done with true once it is sent, or
            /// false to keep the batch for a retry.
            /// </summary>
            void Submit(string msg, Action<bool> done);
        }
    }
}
