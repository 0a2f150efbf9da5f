/*
 * Serial-port channel. Connect opens the port under the state lock and queues MessageProc on the
 * thread pool. MessageProc marks the channel connected, fires the connected event, then loops
 * taking messages from a bounded queue: client messages are sent and then answered, server
 * messages are received and then answered. WriteAsync enqueues a message and wakes the loop, while
 * WriteSync runs the exchange on the caller's thread; messageProcessLock keeps the two from using
 * the port at the same time. Send and receive measure elapsed milliseconds against each message's
 * timeouts, and CloseChannel fails the current and queued messages.
 */
using System;
using System.IO.Ports;
using System.IO;
using System.Threading;
using Communication.Message;


namespace Communication.Channel.Serial
{
    class DefaultSerialChannel : AbstractChannel, SerialChannel
    {
        /// <summary>
        /// maxMessageCount caps how many messages WriteAsync can queue before it reports busy.
        /// </summary>
        public DefaultSerialChannel(int maxMessageCount)
            : base()
        {
            // Enqueue throws MessageQueueFullException once maxMessageCount messages are waiting,
            // and WriteAsync turns that into ChannelBusyException.
            messageQueue = new MessageQueue(maxMessageCount);
            // Starts with the serial defaults; options applied through GetConfig before Connect
            // decide the port settings and buffer sizes.
            channelConfig = new DefaultSerialChannelConfig();
            requestStop = false;
        }

        ///<summary>
        ///  clear receive buffer.
        ///</summary>
        private void ClearReceiveBuffer()
        {
            // Only resets the fill count; old bytes stay in the array but are treated as empty.
            receiveBufferOffset = 0;
        }

        public override void Connect(Address remoteAddress)
        {

            // Only a SerialAddress carries a port name this channel can open.
            if (null == remoteAddress || !(remoteAddress is SerialAddress))
            {
                throw new ArgumentException();
            }

            lock (StateLock)
            {
                // A channel that is connected or closed can't connect again; INIT and OPEN may.
                if (ChannelState > CHANNEL_STATE_OPEN)
                {
                    throw new InvalidOperationException();
                }
                try
                {
                    serialPort = new SerialPort();
                    serialPort.PortName = ((SerialAddress)remoteAddress).GetPortName();
                    serialPort.BaudRate = channelConfig.GetBaudRate();
                    serialPort.DataBits = channelConfig.GetDataBits();
                    serialPort.StopBits = channelConfig.GetStopBits();
                    serialPort.Parity = channelConfig.GetParity();
                    // These port timeouts bound each single read or write. The message's own
                    // timeouts are enforced by the retry loops in SendData and ReceiveData.
                    serialPort.ReadTimeout = channelConfig.GetReadTimeoutMillis();
                    serialPort.WriteTimeout = channelConfig.GetWriteTimeoutMillis();
                    serialPort.ReadBufferSize = channelConfig.GetReadBufferSize();
                    serialPort.WriteBufferSize = channelConfig.GetWriteBufferSize();
                    // Failures to open land in the catch below and reach the caller as
                    // ChannelException, with the cause attached.
                    serialPort.Open();
                    // The worker thread, not Connect, switches the state to CONNECTED, so Connect
                    // returns before the channel is usable; ClientBootstrap polls IsConnected for
                    // this reason.
                    if (!ThreadPool.QueueUserWorkItem(new WaitCallback(MessageProc)))
                    {
                        // Closes and disposes the port that was just opened before failing, since
                        // no worker will ever run to release it.
                        if (serialPort.IsOpen)
                        {
                            serialPort.Close();
                            serialPort.Dispose();
                            serialPort = null;
                        }
                        throw new Exception("user work item can't queue in thread pool.");
                    }
                }
                catch (Exception e)
                {
                    // Every failure here, including the thread-pool refusal above, reaches the
                    // caller wrapped in ChannelException.
                    throw new ChannelException("channel connect failed.", e);
                }
            }
        }

        /// <summary>
        /// From OPEN, the channel just becomes CLOSED and fires the closed event on the caller's
        /// thread. From INIT or CONNECTED, it sets requestStop and wakes a waiting worker, which
        /// then runs CloseChannel. From CLOSED it does nothing.
        /// </summary>
        public override void Disconnect()
        {
            bool flag = false;
            lock (StateLock)
            {
                if (ChannelState == CHANNEL_STATE_CLOSED)
                {
                    return;
                }
                else if (ChannelState == CHANNEL_STATE_OPEN)
                {
                    ChannelState = CHANNEL_STATE_CLOSED;
                    flag = true;
                }

            }

            if (!flag)
            {
                // The worker checks requestStop at the top of its loop and between chunks, then
                // tears down.
                requestStop = true;
                if (needNotify)
                {
                    lock (messageWaitLock)
                    {
                        // needNotify is set only around the worker's Monitor.Wait, so the pulse is
                        // skipped when the worker isn't waiting.
                        Monitor.PulseAll(messageWaitLock);
                        needNotify = false;
                    }
                }
            }
            else
            { //ok for channel don't connect on server
                try
                {
                    // Exceptions from closed handlers are reported as error events, and exceptions
                    // from error handlers are dropped.
                    NotifyChannelClosedEvent(this);
                }
                catch (Exception e)
                {
                    try
                    {
                        NotifyChannelErrorEvent(this, e);
                    }
                    catch { }
                }
            }
        }
        /// <summary>
        /// Takes the same steps as Disconnect, replacing the base Close, which only set the state.
        /// </summary>
        public override void Close()
        {
            bool flag = false;
            lock (StateLock)
            {
                if (ChannelState == CHANNEL_STATE_CLOSED)
                {
                    return;
                }
                else if (ChannelState == CHANNEL_STATE_OPEN)
                {
                    ChannelState = CHANNEL_STATE_CLOSED;
                    flag = true;
                }

            }

            if (!flag)
            {

                requestStop = true;
                if (needNotify)
                {
                    lock (messageWaitLock)
                    {
                        Monitor.PulseAll(messageWaitLock);
                        needNotify = false;
                    }
                }
            }
            else
            { //ok for channel don't connect on server

                try
                {
                    NotifyChannelClosedEvent(this);
                }
                catch (Exception e)
                {
                    try
                    {
                        NotifyChannelErrorEvent(this, e);
                    }
                    catch { }
                }
            }
        }


        /// <summary>
        /// Worker body, run once per successful Connect on a thread-pool thread; it owns the send
        /// and receive buffers for its lifetime.
        /// </summary>
        private void MessageProc(object param)
        {
            // Both buffers are sized from the config when the worker starts; ReceiveData may later
            // replace receiveBuffer with a larger array.
            sendBuffer = new byte[channelConfig.GetWriteBufferSize()];
            receiveBuffer = new byte[channelConfig.GetReadBufferSize()];
            receiveBufferOffset = 0;

            lock (StateLock)
            {
                // If the state is already CLOSED when the worker starts, it releases the port and
                // exits without firing the connected event.
                if (ChannelState == CHANNEL_STATE_CLOSED)
                {
                    if (serialPort != null)
                    {
                        try
                        {
                            serialPort.Close();
                        }
                        catch { }
                        serialPort.Dispose();
                        serialPort = null;
                    }
                    sendBuffer = null;
                    receiveBuffer = null;
                    return;
                }
                // The state is set under the lock, so IsConnected, WriteAsync and WriteSync all
                // see the change at once.
                ChannelState = CHANNEL_STATE_CONNECTED;
            }
           
            try
            {
                NotifyChannelConnectedEvent(this);
            }
            catch (Exception e)
            {
                try
                {
                    NotifyChannelErrorEvent(this, e);
                }
                catch { }
            }

            // requestStop is volatile, so a stop set by Close on another thread is seen on the
            // next pass.
            while (!requestStop)
            {
                // Dequeue returns null instead of throwing when the queue is empty.
                currentMessage = messageQueue.Dequeue();
                if (currentMessage == null)
                {  //no message
                    try
                    {
                        lock (messageWaitLock)
                        {
                            needNotify = true;
                            // Waits at most 1 ms, so the queue is polled about every millisecond
                            // even without a pulse. needNotify tells writers that a pulse would
                            // wake the worker.
                            Monitor.Wait(messageWaitLock, 1);
                            needNotify = false;
                        }
                    }
                    catch (Exception e)
                    {
                        try
                        {
                            NotifyChannelErrorEvent(this, e);
                        }
                        catch { }
                    }
                    continue;
                }
                else
                {//received message            
                    // A stop that arrives after dequeuing closes the channel before any bytes go
                    // out. CloseChannel then fails this message, since it is currentMessage.
                    if (requestStop)
                    {
                        CloseChannel();
                        requestStop = false;
                        break;
                    }
                    // Adds a fixed 50 ms pause before each message is processed.
                    Thread.Sleep(50);
                    try
                    {

                        // Held for the whole exchange, so a WriteSync on another thread can't
                        // interleave its bytes on the port.
                        lock (messageProcessLock)
                        {
                            if (ChannelMessageType.Client == currentMessage.GetMessageType())
                            {
                                SendData(currentMessage);
                                // Skips waiting for a reply if a stop arrived during the send.
                                if (!requestStop)
                                {
                                    ReceiveData(currentMessage);
                                    // ReceiveData also stops early on a cancel request; in that
                                    // case the message's cancel bytes are sent and the message is
                                    // then marked cancelled.
                                    if (currentMessage.IsRequestCancel())
                                    {
                                        SendCancelData(currentMessage);
                                        currentMessage.SetCancel();
                                    }
                                }
                            }
                            else
                            {
                                ReceiveData(currentMessage);
                                SendData(currentMessage);
                            }
                        }
                    }
                    catch (InvalidOperationException)
                    {
                        // InvalidOperationException and IOException from the port end the worker:
                        // the channel is closed and the loop is left.
                        CloseChannel();
                        break;
                    }
                    catch (IOException)
                    { //serial port error, link broken.		
                        CloseChannel();
                        break;
                    }
                    catch (Exception e)
                    {
                        try
                        {
                            // Any other error, such as a message timeout, fails only this message,
                            // and the loop moves on to the next one.
                            currentMessage.SetFailure(e);
                        }
                        catch (Exception e1)
                        {
                            try
                            {
                                NotifyChannelErrorEvent(this, e1);
                            }
                            catch { }
                        }
                    }


                }
            }

            // Also reached when requestStop ends the loop; CloseChannel does nothing unless the
            // state is still CONNECTED.
            CloseChannel();
            requestStop = false;

        }


        /// <summary>
        /// Sends in chunks: GetSendData fills sendBuffer and returns a byte count, and the loop
        /// writes until the count is 0 or less or a stop is requested. Later chunks check the time
        /// since the start. For example, with a 500 ms send timeout and 520 ms gone, the remaining
        /// time is -20, so TimeoutException is thrown.
        /// </summary>
        private void SendData(ChannelMessage msg)
        {
            long mark = System.DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
            long timeout = msg.GetSendTimeoutMillis();
            bool firstFlag = true;
            int count = 0;
            // Empties both port buffers and the receive buffer first, so stale bytes from an
            // earlier exchange can't be read as this message's reply.
            serialPort.DiscardOutBuffer();
            serialPort.DiscardInBuffer();
            ClearReceiveBuffer();
            count = msg.GetSendData(sendBuffer, 0);
            while ((count > 0) && !requestStop)
            {
                if (firstFlag)
                {
                    firstFlag = false;
                }
                else
                {
                    timeout = msg.GetSendTimeoutMillis() -
                            ((System.DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond) - mark);
                    if (timeout <= 0)
                    {
                        throw new TimeoutException();
                    }
                }
                try
                {
                    serialPort.Write(sendBuffer, 0, count);
                    count = msg.GetSendData(sendBuffer, 0);
                }
                catch (TimeoutException)
                {
                    // A single write that times out is retried with the same chunk until the
                    // message's send time runs out.
                    timeout = msg.GetSendTimeoutMillis() -
                        ((System.DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond) - mark);
                    if (timeout <= 0)
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same chunked, timed loop as SendData, but with the cancel bytes. Only the
        /// output buffer is discarded, so bytes already received are kept.
        /// </summary>
        private void SendCancelData(ChannelMessage msg)
        {
            long mark = System.DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
            long timeout = msg.GetSendTimeoutMillis();
            bool firstFlag = true;
            int count = 0;
            serialPort.DiscardOutBuffer();
            count = msg.GetCancelSendData(sendBuffer, 0);
            while ((count > 0) && !requestStop)
            {
                if (firstFlag)
                {
                    firstFlag = false;
                }
                else
                {
                    timeout = msg.GetSendTimeoutMillis() -
                            ((System.DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond) - mark);
                    if (timeout <= 0)
                    {
                        throw new TimeoutException();
                    }
                }
                try
                {
                    serialPort.Write(sendBuffer, 0, count);
                    count = msg.GetCancelSendData(sendBuffer, 0);
                }
                catch (TimeoutException)
                {
                    timeout = msg.GetSendTimeoutMillis() -
                        ((System.DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond) - mark);
                    if (timeout <= 0)
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Reads until the message reports done or a cancel request, under two limits: total time
        /// since the call began (mark1) and silence since the last byte arrived (mark2). For
        /// example, with a 1000 ms total and a 100 ms gap, bytes arriving every 50 ms continue up
        /// to 1000 ms, but 100 ms of silence throws TimeoutException.
        /// </summary>
        private void ReceiveData(ChannelMessage msg)
        {

            long mark1 = System.DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
            long totalTimeout = msg.GetTotalReceiveTimeoutMillis();
            long mark2 = System.DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
            long spaceTimeout = msg.GetSpaceReceiveTimeoutMillis();
            bool firstFlag = true;

            do
            {
                try
                {
                    int count, count1 = 0;

                    // A stop returns quietly, leaving the message unfinished.
                    if (requestStop)
                    {
                        return;
                    }
                    if (firstFlag)
                    {
                        firstFlag = false;
                    }
                    else
                    {
                        totalTimeout = msg.GetTotalReceiveTimeoutMillis() -
                            ((System.DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond) - mark1);
                        spaceTimeout = msg.GetSpaceReceiveTimeoutMillis() -
                                ((System.DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond) - mark2);
                        if ((totalTimeout <= 0) || (spaceTimeout <= 0))
                        {
                            throw new TimeoutException();
                        }
                    }

                    // BytesToRead counts bytes already waiting, so the Read below has data to
                    // return at once.
                    count1 = serialPort.BytesToRead;
                    if ((count1 > 0) || (receiveBufferOffset > 0))
                    {
                        if (count1 > 0)
                        {
                            // Grows the buffer to fit exactly when the waiting bytes don't fit
                            // after the kept ones. For example, an 8192-byte buffer holding 8000
                            // bytes with 300 waiting becomes 8300 bytes, with the first 8000
                            // copied over.
                            if (count1 > receiveBuffer.Length - receiveBufferOffset)
                            {
                                byte[] oldBuffer = receiveBuffer;
                                receiveBuffer = new byte[count1 + receiveBufferOffset];
                                Array.Copy(oldBuffer, receiveBuffer, receiveBufferOffset);
                            }
                            // Read may return fewer bytes than asked, so the offset advances by
                            // what it actually returned.
                            receiveBufferOffset += serialPort.Read(receiveBuffer, receiveBufferOffset, count1);
                            // Any new bytes restart the gap timer.
                            mark2 = System.DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
                            spaceTimeout = msg.GetSpaceReceiveTimeoutMillis();
                        }
                        try
                        {
                            // FillReceivedData returns how many buffered bytes it consumed; the
                            // remainder is moved to the front for the next pass. For example, 20
                            // buffered and 12 consumed leaves 8 at index 0. Leftovers are offered
                            // again on each pass, even when no new bytes arrive.
                            count = msg.FillReceivedData(receiveBuffer, 0, receiveBufferOffset);
                            receiveBufferOffset -= count;
                            Array.Copy(receiveBuffer, count, receiveBuffer, 0,
                                    receiveBufferOffset);
                        }
                        catch (Exception e)
                        {
                            // A parse error is recorded on the message instead of leaving the
                            // loop; the do-while condition decides whether to keep reading.
                            try
                            {
                                msg.SetFailure(e);
                            }
                            catch (Exception e1)
                            {
                                try
                                {
                                    NotifyChannelErrorEvent(this, e1);
                                }
                                catch { }
                            }
                        }
                    }
                    else
                    {
                        // This branch runs only when the buffer is empty, so the byte lands at
                        // index 0. ReadByte blocks up to ReadTimeout and throws TimeoutException
                        // if nothing arrives.
                        count = serialPort.ReadByte();
                        if (count >= 0)
                        {
                            receiveBuffer[receiveBufferOffset] = (byte)count;
                            receiveBufferOffset++;
                            mark2 = System.DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
                            spaceTimeout = msg.GetSpaceReceiveTimeoutMillis();
                        }
                    }
                }
                catch (TimeoutException)
                {
                    // A port read timeout is normal here; it escapes only when the total or gap
                    // limit has run out.
                    totalTimeout = msg.GetTotalReceiveTimeoutMillis() -
                            ((System.DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond) - mark1);
                    spaceTimeout = msg.GetSpaceReceiveTimeoutMillis() -
                            ((System.DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond) - mark2);
                    if ((totalTimeout <= 0) || (spaceTimeout <= 0))
                    {
                        throw;
                    }
                }

            } while (!msg.IsDone() && !msg.IsRequestCancel());
        }

        /// <summary>
        /// Tears down only from CONNECTED: closes and disposes the port, drops the buffers, and
        /// fails the current message and every queued one with ChannelClosedException. It then sets
        /// CLOSED and fires the closed event. Any other state returns at once.
        /// </summary>
        private void CloseChannel()
        {
            requestStop = false;
            lock (StateLock)
            {
                if (ChannelState != CHANNEL_STATE_CONNECTED)
                {
                    return;
                }
            }
            if (serialPort != null)
            {
                try
                {
                    try
                    {
                        if (serialPort.IsOpen)
                        {
                            serialPort.Close();
                        }
                    }
                    catch (Exception e)
                    {
                        try
                        {
                            NotifyChannelErrorEvent(this, e);
                        }
                        catch { }
                    }
                    finally
                    {
                        // Disposal runs even if Close threw, and the field is cleared so later
                        // code sees no port.
                        serialPort.Dispose();
                        serialPort = null;
                    }
                    sendBuffer = null;
                    receiveBuffer = null;
                    if (currentMessage != null)
                    {
                        try
                        {
                            currentMessage.SetFailure(new ChannelClosedException());
                            currentMessage = null;
                        }
                        catch (Exception e1)
                        {
                            try
                            {
                                NotifyChannelErrorEvent(this, e1);
                            }
                            catch { }
                        }
                    }

                }
                catch (Exception e)
                {
                    try
                    {
                        NotifyChannelErrorEvent(this, e);
                    }
                    catch { }
                }
            }
            // Checked again under the lock, so only a caller that still sees CONNECTED sets CLOSED
            // and goes on to drain and notify.
            lock (StateLock)
            {
                if (ChannelState != CHANNEL_STATE_CONNECTED)
                {
                    return;
                }
                ChannelState = CHANNEL_STATE_CLOSED;
            }
            // Messages still waiting in the queue are failed as closed.
            ChannelMessage pending;
            // The queue is drained after the state is CLOSED, when WriteAsync already refuses new
            // messages.
            while ((pending = messageQueue.Dequeue()) != null)
            {
                try
                {
                    pending.SetFailure(new ChannelClosedException());
                }
                catch (Exception e1)
                {
                    try
                    {
                        NotifyChannelErrorEvent(this, e1);
                    }
                    catch { }
                }
            }
            try
            {
                NotifyChannelClosedEvent(this);
            }
            catch (Exception e)
            {
                try
                {
                    NotifyChannelErrorEvent(this, e);
                }
                catch { }
            }

        }

        public override ChannelConfig GetConfig()
        {
            return channelConfig;
        }

        /// <summary>
        /// Queues the message for the worker and returns at once; the worker records the outcome on
        /// the message.
        /// </summary>
        public override void WriteAsync(ChannelMessage message)
        {
            if (null == message)
            {
                throw new ArgumentNullException();
            }
            lock (StateLock)
            {
                // INIT isn't rejected, so messages may be queued between Connect and the worker
                // reaching CONNECTED.
                if (ChannelState == CHANNEL_STATE_OPEN)
                {
                    throw new ChannelUnconnectedException();
                }
                else if (ChannelState == CHANNEL_STATE_CLOSED)
                {
                    throw new ChannelClosedException();
                }
                try
                {
                    // Enqueuing under StateLock means CloseChannel, which sets CLOSED under the
                    // same lock before draining, either drains this message or causes it to be
                    // refused.
                    messageQueue.Enqueue(message);
                }
                catch (MessageQueueFullException)
                {
                    throw new ChannelBusyException();
                }
                // Wakes the worker only when it is waiting.
                if (needNotify)
                {
                    lock (messageWaitLock)
                    {
                        Monitor.PulseAll(messageWaitLock);
                        needNotify = false;
                    }
                }
            }
        }

        /// <summary>
        /// Runs the exchange on the caller's thread, waiting for messageProcessLock if the worker
        /// is busy. Errors from the exchange never reach the caller: they are recorded on the
        /// message, and port errors also close the channel.
        /// </summary>
        public override void WriteSync(ChannelMessage message)
        {
            if (null == message)
            {
                throw new ArgumentNullException();
            }
            lock (StateLock)
            {
                if (ChannelState == CHANNEL_STATE_OPEN)
                {
                    throw new ChannelUnconnectedException();
                }
                else if (ChannelState == CHANNEL_STATE_CLOSED)
                {
                    throw new ChannelClosedException();
                }
            }
            try
            {
                try
                {
                    lock (messageProcessLock)
                    {
                        if (ChannelMessageType.Client == message.GetMessageType())
                        {
                            SendData(message);
                            ReceiveData(message);
                        }
                        else
                        {
                            ReceiveData(message);
                            SendData(message);
                        }
                    }
                }
                catch (Exception e)
                {
                    try
                    {
                        if (e is InvalidOperationException || e is IOException)
                        {
                            // Port errors are recorded as ChannelClosedException, the same
                            // exception CloseChannel gives to queued messages.
                            message.SetFailure(new ChannelClosedException());
                        }
                        else
                        {
                            message.SetFailure(e);
                        }
                    }
                    catch (Exception e1)
                    {
                        try
                        {
                            NotifyChannelErrorEvent(this, e1);
                        }
                        catch { }
                    }

                    throw;
                }
            }
            catch (InvalidOperationException)
            {
                // Close, not CloseChannel: from CONNECTED it asks the worker to stop, and the
                // worker then closes the port.
                Close();
            }
            catch (IOException)
            {
                Close();
            }
            catch (Exception) { }
        }

        private MessageQueue messageQueue = null;
        //channel specified inner members
        SerialPort serialPort = null;
        DefaultSerialChannelConfig channelConfig = null;

        /// <summary>
        /// Set by Close and Disconnect to stop the worker, and checked by its loop, SendData and
        /// ReceiveData. CloseChannel clears it.
        /// </summary>
        volatile bool requestStop;
        /// <summary>
        /// True only while the worker is inside Monitor.Wait on messageWaitLock; writers pulse only
        /// then.
        /// </summary>
        volatile Boolean needNotify;
        private object messageWaitLock = new object();
        /// <summary>
        /// Held around each full send-and-receive exchange, by both the worker and WriteSync.
        /// </summary>
        private object messageProcessLock = new object();

        /// <summary>
        /// The message the worker is processing; CloseChannel fails it as closed if it is still
        /// set.
        /// </summary>
        ChannelMessage currentMessage;
        Byte[] sendBuffer;
        Byte[] receiveBuffer;
        /// <summary>
        /// Count of valid bytes at the start of receiveBuffer that the message hasn't consumed yet.
        /// </summary>
        int receiveBufferOffset;
    }
}
