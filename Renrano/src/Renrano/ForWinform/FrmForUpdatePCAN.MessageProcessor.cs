/*
 * Worker tasks drain a shared concurrent queue of CAN FD frames and merge each into a list holding
 * one status entry per CAN ID, while a background loop refreshes the grid's binding every 500 ms
 * on the UI thread. Workers and the refresh share one lock around the list. Construct the
 * processor first, which binds the grid and starts the refresh loop, then call
 * StartProcessingMessages.
 */
using CustomPeak.Can.Basic;
using static CustomPCANBasic.FrmForUpdatePCAN;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System;
using System.Windows.Forms;
using System.Linq;

namespace Renrano.ForWinform
{
    // 添加新的消息处理类
    public class MessageProcessor
    {
        /// <summary>
        /// Each item holds the frame, a status whose baseTime is copied onto the stored entry, and
        /// the frame's timestamp.
        /// </summary>
        private ConcurrentQueue<(TPCANMsgFD, MessageStatus, ulong)> _messageQueue;
        /// <summary>
        /// Workers change this list only inside _lock; it is also the grid's data source.
        /// </summary>
        private List<MessageStatus> _peopleList;
        private DataGridView _dataGridView;
        private BindingSource _bindingSource;
        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        BindingSource messageStatuses = null;
        // 添加锁对象
        private readonly object _lock = new object();

        public MessageProcessor(ConcurrentQueue<(TPCANMsgFD, MessageStatus, ulong)> messageQueue, List<MessageStatus> peopleList, DataGridView dataGridView, BindingSource bindingSource)
        {
            _messageQueue = messageQueue;
            _peopleList = peopleList;
            _dataGridView = dataGridView;
            _dataGridView.DataSource = messageStatuses;
            _bindingSource = bindingSource;
            _bindingSource.DataSource = _peopleList;
            dataGridView.DataSource = _bindingSource;
            // The refresh loop starts here, so the grid refreshes even before any worker runs.
            UpdateBinding();
        }
        public void StartProcessingMessages(int numberOfThreads)
        {
            
            for (int i = 0; i < numberOfThreads; i++)
            {
                // Every task runs the same loop on the shared queue, and TryDequeue hands each
                // item to only one worker.
                Task.Run(() => ProcessMessagesAsync(_cancellationTokenSource.Token), _cancellationTokenSource.Token);
            }
        }

        private async Task ProcessMessagesAsync(CancellationToken cancellationToken)
        {

         try
            {
                while (!cancellationToken.IsCancellationRequested)
                {
                    if (_messageQueue.TryDequeue(out (TPCANMsgFD, MessageStatus, ulong) message))
                    {
                        var msg = message.Item2;
                        var theMsg = message.Item1;
                        var itsTimeStamp = message.Item3;
                        // 加锁以确保线程安全
                        lock (_lock)
                        {
                            // Entries are keyed by CAN ID: frames with IDs 0x100, 0x200, 0x100
                            // leave two entries, and the second 0x100 updates the first entry in
                            // place.
                            var updatedItem = _peopleList.FirstOrDefault(o => o.CANMsg.ID == theMsg.ID);
                            if (updatedItem != null)
                            {
                                updatedItem.Update(theMsg, itsTimeStamp);
                                updatedItem.baseTime = msg.baseTime;

                            }
                            else
                            {
                                var m = InsertMsgEntry(theMsg, itsTimeStamp);
                                m.baseTime = msg.baseTime;
                                _peopleList.Add(m);
                            }
                        }
                    }
                    else
                    {
                        // An empty queue waits 100 ms instead of spinning; cancellation makes this
                        // throw OperationCanceledException, which ends the loop.
                        await Task.Delay(100, cancellationToken);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                Console.WriteLine("报文处理已停止");
            }
            catch (Exception ex)
            {
                Console.WriteLine("处理报文时出错: " + ex.Message);
            }
        }

        private void UpdateBinding()
        {
            Task.Run(async () =>
            {
                while (true)
                {
                    await Task.Delay(500);
                    try
                    {
                        // Exceptions are swallowed so one failed refresh does not stop the loop.
                        UpdateBindingSource();
                    }
                    catch { }
                }
            });
        }

        private void UpdateBindingSource()
        {
            if (_dataGridView.InvokeRequired)
            {
                // Invoke runs this method again on the UI thread, where InvokeRequired is false.
                _dataGridView.Invoke(new Action(UpdateBindingSource));
            }
            else
            {
                // Holding the lock keeps workers from adding entries while the grid re-reads the
                // list.
                lock (_lock)
                {
                    _bindingSource.ResetBindings(false);
                }
            }
        }
        private MessageStatus InsertMsgEntry(TPCANMsgFD newMsg, ulong timeStamp)
        {
            // The entry is built from the frame and its timestamp, with 0 as the third argument.
            var status = new MessageStatus(newMsg, timeStamp, 0);
            
            return status;
        }

    }
}
