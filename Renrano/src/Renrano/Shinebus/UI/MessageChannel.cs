/*
 * Passes items from producers to subscribers through an in-memory queue. Callers write items with
 * AddMessageToChannelAsync. The constructor starts a background loop on a thread-pool thread that
 * reads each item in write order and forwards it to the subject passed in. Subscribers are
 * therefore called on that worker thread, not on the writer's thread. Cancelling the token source
 * ends the loop.
 */
using System;
using System.Windows.Forms;
using System.Threading.Channels;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Reactive.Subjects;
using System.Reactive;

/// <summary>
/// 完成通信展示子窗体的相关逻辑及数据通信
/// </summary>
namespace Renrano.Shinebus.UI
{
    public class MessageChannel<T>
    {
        // 用于取消数据接收任务的取消令牌源
        private CancellationTokenSource _cancellationTokenSource;

        // 用于广播从设备接收到的数据的ISubject，允许多个生产者向多个消费者发送数据
        public ISubject<T> DataReceivedSubject { get; }

        // 用于传递消息的 Channel
        private Channel<T> _messageChannel;

        // 设定 UI 更新间隔为 100ms (可根据需要调整)
        private const int UI_UPDATE_INTERVAL = 100; // 单位：毫秒
        private bool _isRunning = false;

        public MessageChannel(ISubject<T> _dataReceivedSubject)
        {
            InitializeChannel();
            MessageDisplayForm_Load();
            // The subject is assigned before the loop starts, so the loop never forwards to a null
            // subject.
            DataReceivedSubject = _dataReceivedSubject;
            _isRunning = true;
            StartReceivingMessages();
        }

        private void InitializeChannel()
        {
            // Unbounded, so writes never wait for space; items pile up in memory if subscribers
            // are slower than producers.
            _messageChannel = Channel.CreateUnbounded<T>();
        }

        private async Task StartReceivingMessages()
        {
            _cancellationTokenSource = new CancellationTokenSource();
            // The loop runs detached; the constructor returns at once without awaiting it.
            Task.Run(async () =>
            {
                try
                {
                    while (!_cancellationTokenSource.Token.IsCancellationRequested)
                    {
                        // Waits until an item is queued; cancelling the token ends the wait.
                        T receivedData = await _messageChannel.Reader.ReadAsync(_cancellationTokenSource.Token);
                        // 将接收到的数据广播给所有订阅者
                        try
                        {
                            // A subscriber that throws is caught here for this item only, so the
                            // loop goes on to the next one.
                            DataReceivedSubject.OnNext(receivedData);
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine($"接收消息时发生错误: {ex.Message}");
                        }
                    }
                }
                catch (TaskCanceledException)
                {
                    // 任务被取消，正常退出
                }
                catch (Exception ex)
                {
                    // 处理异常情况
                    Console.WriteLine($"接收消息时发生错误: {ex.Message}");
                }
            });
        }

        // 结束时调用此方法
        private void StopReceivingMessages()
        {
            // Null-conditional, because the token source exists only once receiving has started.
            _cancellationTokenSource?.Cancel();
        }

        private void MessageDisplayForm_Load()
        {

        }

        private void MessageDisplayForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // 在窗体关闭时停止接收消息
            StopReceivingMessages();
        }


        // 添加消息到 Channel 中
        public async Task AddMessageToChannelAsync(T messageBytes)
        {
            try
            {
                // With an unbounded channel this completes without waiting unless the writer has
                // been completed.
                await _messageChannel.Writer.WriteAsync(messageBytes);
            }
            catch (Exception ex)
            {
                Console.WriteLine($"无法写入消息到 Channel: {ex.Message}");
            }
        }
    }
}
