/*
 * Reads "name,age" text messages from a shared queue on several background workers and merges each
 * into a list that a grid shows through a BindingSource. StartProcessingMessages launches workers
 * that dequeue, pause, parse, then update or add an entry on the grid's thread and refresh the
 * bindings. StopProcessingMessages cancels the one shared token, and each worker leaves its loop
 * at its next check.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Renrano.ForWinform
{
    public class MessageProcessor
    {
        private ConcurrentQueue<string> _messageQueue;
        private List<People> _peopleList;
        private DataGridView _dataGridView;
        private BindingSource _bindingSource;
        /// <summary>
        /// All workers share this token source, and once cancelled it stays cancelled, so workers
        /// started after a stop do no work.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        public MessageProcessor(ConcurrentQueue<string> messageQueue, List<People> peopleList, DataGridView dataGridView, BindingSource bindingSource)
        {
            _messageQueue = messageQueue;
            _peopleList = peopleList;
            _dataGridView = dataGridView;
            _bindingSource = bindingSource;
            // The grid shows this same list instance. A List raises no change events, so the
            // workers' changes appear only after ResetBindings.
            _bindingSource.DataSource = _peopleList;
        }

        public void StartProcessingMessages(int numberOfThreads)
        {
            for (int i = 0; i < numberOfThreads; i++)
            {
                // Each worker polls the same queue. List updates run on the grid's thread, so
                // they happen one at a time.
                Task.Run(() => ProcessMessagesAsync(_cancellationTokenSource.Token), _cancellationTokenSource.Token);
            }
        }

        public void StopProcessingMessages()
        {
            _cancellationTokenSource.Cancel();
        }

        private async Task ProcessMessagesAsync(CancellationToken cancellationToken)
        {
            try
            {
                while (!cancellationToken.IsCancellationRequested)
                {
                    if (_messageQueue.TryDequeue(out string message))
                    {
                        // The message has already left the queue, so this two-second wait slows
                        // only this worker.
                        await Task.Delay(2000);

                        string[] parts = message.Split(',');
                        // A message must split into exactly two parts, and the second must parse
                        // as an integer. "pump, 30" gives name "pump" and age 30, while "a,b,c" or
                        // "x,abc" are dropped without a log entry.
                        if (parts.Length == 2 && int.TryParse(parts[1], out int age))
                        {
                            string name = parts[0].Trim();
                            age = int.Parse(parts[1].Trim());

                            bool updated = false;

                            // The lookup and add run on the grid's thread (or under the list's lock while the
                            // grid has no handle), one at a time with the grid and other workers.
                            Action apply = () =>
                            {
                            // Names match exactly and case-sensitively, and only the first
                            // matching entry is updated.
                            foreach (People person in _peopleList)
                            {
                                if (person.Name == name)
                                {
                                    person.Age = age;
                                    person.Message = message; // 更新Message字段
                                    updated = true;
                                    break;
                                }
                            }

                            if (!updated)
                            {
                                // 如果没有更新，则添加新的People对象
                                People newPerson = new People { Name = name, Age = age, Message = message };
                                _peopleList.Add(newPerson);
                            }
                            };
                            lock (_peopleList)
                            {
                                if (_dataGridView.InvokeRequired) _dataGridView.Invoke(apply); else apply();
                            }

                            // 使用Invoke方法确保在主线程中更新UI
                            UpdateBindingSource();
                        }
                    }
                    else
                    {
                        // When the queue is empty, the worker waits 100 ms and polls again instead
                        // of spinning.
                        await Task.Delay(100);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                Console.WriteLine("报文处理已停止");
            }
            catch (Exception ex)
            {
                // Any other exception ends only this worker; the other workers keep running.
                Console.WriteLine("处理报文时出错: " + ex.Message);
            }
        }

        /// <summary>
        /// When called off the UI thread, this method calls itself again through Invoke, so
        /// ResetBindings always runs on the grid's thread. The false argument means the values
        /// changed but the list's shape did not.
        /// </summary>
        private void UpdateBindingSource()
        {
            if (_dataGridView.InvokeRequired)
            {
                _dataGridView.Invoke(new Action(UpdateBindingSource));
            }
            else
            {
                _bindingSource.ResetBindings(false);
            }
        }
    }
}
