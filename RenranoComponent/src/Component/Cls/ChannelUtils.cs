/*
 * Runs a producer delegate and a consumer loop on two pool tasks that share one channel, and
 * finishes when both have finished.
 */
using System;
using System.Threading.Channels;
using System.Threading.Tasks;

namespace Renrano.Component.Cls
{
    public static class ChannelUtils
    {
        public static async Task SendAndReceiveDataAsync<T>(Channel<T> channel, Func<Task> sendDataAction, Func<T, Task> receiveDataAction)
        {
            // 创建发送数据的任务
            Task sendTask = Task.Run(async () =>
            {
                try
                {
                    await sendDataAction();
                }
                finally
                {
                    // Completing the writer even when the producer throws is what ends the reader
                    // loop; without it the consumer would wait forever.
                    channel.Writer.Complete();
                }
            });

            // 创建接收数据的任务
            Task receiveTask = Task.Run(async () =>
            {
                // Returns false once the writer is completed and the buffer is drained.
                while (await channel.Reader.WaitToReadAsync())
                {
                    if (channel.Reader.TryRead(out var result))
                    {
                        await receiveDataAction(result);
                    }
                }
            });

            // 等待发送和接收任务完成
            await Task.WhenAll(sendTask, receiveTask);
        }
    }
}
