/*
 * Reassembles length-prefixed messages from a byte stream, per connection. Each message is a
 * 4-byte body length read with BitConverter.ToInt32, followed by that many bytes decoded as UTF-8.
 * The bytes of an unfinished message are kept in dic under the connection id and prepended to the
 * next chunk.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
namespace Renrano.Shinebus.Model
{
    public class FileName
    {
        /// <summary>
        /// Holds leftover bytes per connection; an entry exists only while a partial header or body
        /// is pending.
        /// </summary>
        ConcurrentDictionary<IntPtr, byte[]> dic = new ConcurrentDictionary<IntPtr, byte[]>();

        private readonly int headSize = 4;

        /// <summary>
        /// 接收数据事件
        /// </summary>
        /// <param name="connId"></param>
        /// <param name="bytes"></param>
        /// <returns></returns>
        private HandleResult OnReceive(IntPtr connId, byte[] bytes)
        {
            int len = bytes.Length;
            if (len > 0)
            {
                byte[] cacheBuffer = null;
                // New bytes are appended to any leftover, so a header or body split across chunks
                // is rebuilt.
                if (dic.TryGetValue(connId, out cacheBuffer))
                {
                    byte[] tempBuffer = cacheBuffer.Concat(bytes).ToArray();
                    dic.TryUpdate(connId, tempBuffer, cacheBuffer);
                    cacheBuffer = tempBuffer;
                }
                else
                {
                    dic.TryAdd(connId, bytes);
                    cacheBuffer = bytes;
                }

                int skip = 0; int count = cacheBuffer.Length;
                while (skip <= count)
                {
                    // With fewer than 4 bytes left, they are kept as the cached remainder: 9
                    // buffered bytes whose header says 3 consume 7 and leave 2 here.
                    if (count - skip < headSize)
                    {
                        byte[] tempBuffer = new byte[count - skip];
                        Buffer.BlockCopy(cacheBuffer, skip, tempBuffer, 0, count - skip);
                        dic.TryUpdate(connId, tempBuffer, cacheBuffer);
                        cacheBuffer = tempBuffer;
                        count = 0;
                        break;
                    }

                    byte[] headBuffer = new byte[headSize];
                    Buffer.BlockCopy(cacheBuffer, skip, headBuffer, 0, headSize);

                    // Read in machine byte order.
                    int bodySize = BitConverter.ToInt32(headBuffer, 0);

                    // A negative length, or a body not yet fully received, keeps everything from
                    // this header on and waits for more data.
                    if (bodySize < 0 || bodySize > count - skip - headSize)
                    {
                        // 需要继续等待接收包体数据包
                        byte[] tempBuffer = new byte[count - skip];
                        Buffer.BlockCopy(cacheBuffer, skip, tempBuffer, 0, count - skip);
                        dic.TryUpdate(connId, tempBuffer, cacheBuffer);
                        cacheBuffer = tempBuffer;
                        break;
                    }

                    string s = Encoding.UTF8.GetString(cacheBuffer, skip + headSize, bodySize);
                    // 处理包体内容         

                    skip += headSize + bodySize;

                    // Compares against the buffered length: the cache entry is dropped only when
                    // every buffered byte has been consumed.
                    if (skip == count)
                    {
                        byte[] temp = null;
                        dic.TryRemove(connId, out temp);
                        cacheBuffer = null;
                        count = 0;
                    }
                }
            }
            // Always reports Ok, even when data stays buffered.
            return HandleResult.Ok;
        }
    }
}
