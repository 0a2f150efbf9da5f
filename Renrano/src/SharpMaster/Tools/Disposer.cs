/*
 * Collects cleanup actions on a stack and runs them newest first on Dispose, swallowing each
 * exception so one failing step does not stop the rest; the static helpers apply the same
 * swallowing to a single object or listener.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;

namespace SharpMaster.Tools
{
    public class Disposer : IDisposable
    {
        private readonly Stack<Action> actions;

        public static void Dispose(object any) => IgnoreException(() => { if (any is IDisposable d) d.Dispose(); });
        public static void Stop(TcpListener stoppable) => IgnoreException(() => { stoppable?.Stop(); });
        public static void IgnoreException(Action action, Action<Exception> catcher = null)
        {
            try
            {
                if (action == null) { return; }
                action();
            }
            catch (Exception ex)
            {
                // An exception thrown by the catcher itself is swallowed too.
                if (catcher != null) IgnoreException(() => { catcher(ex); });
            }
        }
        // 构造函数，数组可以直接作为参数
        public Disposer(params Action[] actions)
        {
            // The stack constructor pushes array items in order, so the last constructor argument
            // runs first.
            this.actions = new Stack<Action>(actions);
        }
        public void Add(IDisposable disposable)
        {
            actions.Push(() => { if (disposable != null) disposable.Dispose(); });
        }
        public void Add(Action action)
        {
            actions.Push(action);
        }

        public void Dispose()
        {
            // Popping empties the stack, so a second Dispose runs nothing.
            while (actions.Count > 0)
            {
                IgnoreException(actions.Pop());
            }
        }
    }
}
