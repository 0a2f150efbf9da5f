/*
 * Appends byte packets to a text file as timestamped hex lines on one long-running background
 * task. Callers hand packets to Write, which queues them; the task drains the queue in arrival
 * order, and Dispose stops new writes and waits until everything already queued is written.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Renrano.ForWinform
{
    public class AsyncFileWriter : IDisposable
    {
        private readonly string _filePath;
        /// <summary>
        /// Hand-off between Write on the caller's thread and the background task; each list becomes
        /// one line in the file.
        /// </summary>
        private readonly BlockingCollection<List<byte>> _queue = new BlockingCollection<List<byte>>();
        private readonly Task _writingTask;
        private readonly CancellationTokenSource _cts = new CancellationTokenSource();

        public AsyncFileWriter(string filePath)
        {
            _filePath = filePath;
            // The task starts in the constructor, so the file is opened for appending as soon as
            // the writer exists.
            _writingTask = Task.Factory.StartNew(WriteToFile, _cts.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }

        public void Write(List<byte> data)
        {
            // After Dispose cancels the token, later packets are dropped here, which keeps them
            // from reaching Add after CompleteAdding, where BlockingCollection throws.
            if (!_cts.Token.IsCancellationRequested)
            {
                _queue.Add(data);
            }
        }

        private void WriteToFile()
        {
            // The true argument appends to an existing file instead of overwriting it.
            using (StreamWriter writer = new StreamWriter(_filePath, true))
            {
                try
                {
                    // CompleteAdding ends this loop once the queue is empty, so items still
                    // queued at Dispose are written first.
                    foreach (var data in _queue.GetConsumingEnumerable())
                    {
                        var str = ConvertBytesToString(data.ToList());
                        // Each line is the local time to ten-thousandths of a second, then the hex
                        // text, e.g. "... Data: 0A FF".
                        writer.WriteLine("{0} Data: {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:ffff"), str);
                        // Flushing after every line puts each packet on disk without waiting for
                        // Dispose.
                        writer.Flush();
                    }
                }
                catch (OperationCanceledException)
                {
                }
            }
        }

        private string ConvertBytesToString(List<byte> data)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var b in data)
            {
                sb.Append(b.ToString("X2"));
                sb.Append(" ");
            }
            // Each byte becomes two uppercase hex digits and a space; Trim drops the last space,
            // so {0x0A, 0xFF} gives "0A FF" and an empty list gives an empty string.
            return sb.ToString().Trim();
        }


        public void Dispose()
        {
            // Order matters: cancelling first stops Write from queuing, CompleteAdding lets the
            // consumer loop end after the last item, and Wait blocks until it has, so the token
            // source and queue are disposed only after the task is done with them.
            _cts.Cancel();
            _queue.CompleteAdding();
            _writingTask.Wait();
            _cts.Dispose();
            _queue.Dispose();
        }
    }
}
