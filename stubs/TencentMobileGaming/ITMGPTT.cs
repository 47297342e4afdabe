// Stand-in for the voice chat SDK's push-to-talk and auth buffer (TencentMobileGaming): local files, a kept upload store, completions raised on the context's Poll().
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace TencentMobileGaming
{
    public delegate void QAVRecordFileCompleteCallback(int code, string filepath);
    public delegate void QAVUploadFileCompleteCallback(int code, string filepath, string fileid);
    public delegate void QAVDownloadFileCompleteCallback(int code, string filepath, string fileid);
    public delegate void QAVPlayFileCompleteCallback(int code, string filepath);
    public delegate void QAVSpeechToTextCallback(int code, string fileid, string result);

    public class QAVAuthBuffer
    {
        public static byte[] GenAuthBuffer(int appId, string roomId, string openId, string key)
        {
            string head = appId + ":" + roomId + ":" + openId;
            // The signature is an HMAC-SHA256 of the readable 'appId:roomId:openId' text, keyed
            // with key. EnterRoom in this stub compares only the first three fields and never
            // checks this signature.
            byte[] sign = HMACSHA256.HashData(Encoding.UTF8.GetBytes(key ?? ""), Encoding.UTF8.GetBytes(head));
            return Encoding.UTF8.GetBytes(head + ":" + Convert.ToHexString(sign));
        }
    }

    public abstract class ITMGPTT
    {
        static ITMGPTT instance;

        public static ITMGPTT GetInstance()
        {
            if (instance == null)
            {
                instance = new QAVPTT();
            }
            return instance;
        }

        public abstract event QAVRecordFileCompleteCallback OnRecordFileComplete;
        public abstract event QAVUploadFileCompleteCallback OnUploadFileComplete;
        public abstract event QAVDownloadFileCompleteCallback OnDownloadFileComplete;
        public abstract event QAVPlayFileCompleteCallback OnPlayFileComplete;
        public abstract event QAVSpeechToTextCallback OnSpeechToTextComplete;

        public abstract int ApplyPTTAuthbuffer(byte[] authBuffer);
        public abstract int SetMaxMessageLength(int msTime);
        public abstract int StartRecording(string filePath);
        public abstract int GetRecordingLevel();
        public abstract int StopRecording();
        public abstract int CancelRecording();
        public abstract int UploadRecordedFile(string filePath);
        public abstract int DownloadRecordedFile(string fileId, string downloadFilePath);
        public abstract int PlayRecordedFile(string downloadFilePath);
        public abstract int GetPlayingLevel();
        public abstract int StopPlayFile();
        public abstract int SpeechToText(string fileID);
        public abstract int SpeechToText(string fileID, string language);
        public abstract int GetFileSize(string filePath);
        public abstract int GetVoiceFileDuration(string filePath);
    }

    public class QAVPTT : ITMGPTT
    {
        const int ErrFile = 4097;
        const string Magic = "PTT1";
        static readonly Dictionary<string, byte[]> uploaded = new Dictionary<string, byte[]>();
        bool authed;
        int maxLength = 60000;
        string recordPath, playPath;
        readonly Stopwatch recordClock = new Stopwatch();

        public override event QAVRecordFileCompleteCallback OnRecordFileComplete;
        public override event QAVUploadFileCompleteCallback OnUploadFileComplete;
        public override event QAVDownloadFileCompleteCallback OnDownloadFileComplete;
        public override event QAVPlayFileCompleteCallback OnPlayFileComplete;
        public override event QAVSpeechToTextCallback OnSpeechToTextComplete;

        static void Post(Action a)
        {
            QAVContext.GetInstance().Post(a);
        }

        public override int ApplyPTTAuthbuffer(byte[] authBuffer)
        {
            // Any non-empty buffer is accepted and its contents are not checked.
            authed = authBuffer != null && authBuffer.Length > 0;
            return authed ? QAVContext.OK : QAVContext.ErrParam;
        }

        public override int SetMaxMessageLength(int msTime)
        {
            if (msTime <= 0)
            {
                return QAVContext.ErrParam;
            }
            maxLength = msTime;
            return QAVContext.OK;
        }

        public override int StartRecording(string filePath)
        {
            if (!authed || recordPath != null)
            {
                return QAVContext.ErrState;
            }
            if (string.IsNullOrEmpty(filePath))
            {
                return QAVContext.ErrParam;
            }
            recordPath = filePath;
            recordClock.Restart();
            return QAVContext.OK;
        }

        public override int GetRecordingLevel()
        {
            // A fixed level of 50 is reported while recording, and no microphone is read.
            return recordPath != null ? 50 : 0;
        }

        public override int StopRecording()
        {
            if (recordPath == null)
            {
                return QAVContext.ErrState;
            }
            string path = recordPath;
            recordPath = null;
            int ms = (int)Math.Min(recordClock.ElapsedMilliseconds, maxLength);
            int code = QAVContext.OK;
            try
            {
                // No audio is recorded. The file holds only the marker text followed by the
                // elapsed milliseconds, capped at the maximum length, which Duration later parses.
                File.WriteAllText(path, Magic + ms);
            }
            catch (Exception)
            {
                code = ErrFile;
            }
            Post(() => OnRecordFileComplete?.Invoke(code, path));
            return QAVContext.OK;
        }

        public override int CancelRecording()
        {
            recordPath = null;
            return QAVContext.OK;
        }

        public override int UploadRecordedFile(string filePath)
        {
            if (!authed)
            {
                return QAVContext.ErrState;
            }
            bool ok = File.Exists(filePath);
            string fileId = "";
            if (ok)
            {
                // Uploads are kept in a static in-memory dictionary under a random ID, so
                // downloads and speech-to-text only find files uploaded in this process.
                fileId = "ptt_" + Guid.NewGuid().ToString("N");
                lock (uploaded)
                {
                    uploaded[fileId] = File.ReadAllBytes(filePath);
                }
            }
            Post(() => OnUploadFileComplete?.Invoke(ok ? QAVContext.OK : ErrFile, filePath, fileId));
            return QAVContext.OK;
        }

        public override int DownloadRecordedFile(string fileId, string downloadFilePath)
        {
            if (!authed)
            {
                return QAVContext.ErrState;
            }
            byte[] data;
            lock (uploaded)
            {
                uploaded.TryGetValue(fileId ?? "", out data);
            }
            int code = data == null ? ErrFile : QAVContext.OK;
            if (data != null)
            {
                File.WriteAllBytes(downloadFilePath, data);
            }
            Post(() => OnDownloadFileComplete?.Invoke(code, downloadFilePath, fileId));
            return QAVContext.OK;
        }

        public override int PlayRecordedFile(string downloadFilePath)
        {
            if (GetVoiceFileDuration(downloadFilePath) < 0)
            {
                return ErrFile;
            }
            playPath = downloadFilePath;
            // No sound is played. Completion fires on the next Poll unless StopPlayFile or another
            // play call has changed playPath first.
            Post(() =>
            {
                if (playPath == downloadFilePath)
                {
                    playPath = null;
                    OnPlayFileComplete?.Invoke(QAVContext.OK, downloadFilePath);
                }
            });
            return QAVContext.OK;
        }

        public override int GetPlayingLevel()
        {
            return playPath != null ? 50 : 0;
        }

        public override int StopPlayFile()
        {
            playPath = null;
            return QAVContext.OK;
        }

        public override int SpeechToText(string fileID)
        {
            return SpeechToText(fileID, "cmn-Hans-CN");
        }

        public override int SpeechToText(string fileID, string language)
        {
            byte[] data;
            lock (uploaded)
            {
                uploaded.TryGetValue(fileID ?? "", out data);
            }
            // No transcription happens: the text only names the language and the stored duration.
            string text = data == null ? "" : "[" + language + "] voice message of " + Duration(Encoding.UTF8.GetString(data)) + " ms";
            Post(() => OnSpeechToTextComplete?.Invoke(data == null ? ErrFile : QAVContext.OK, fileID, text));
            return QAVContext.OK;
        }

        public override int GetFileSize(string filePath)
        {
            return File.Exists(filePath) ? (int)new FileInfo(filePath).Length : 0;
        }

        public override int GetVoiceFileDuration(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return -1;
            }
            return Duration(File.ReadAllText(filePath));
        }

        static int Duration(string s)
        {
            int ms;
            return s.StartsWith(Magic) && int.TryParse(s.Substring(Magic.Length), out ms) ? ms : -1;
        }
    }
}
