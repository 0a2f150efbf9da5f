/*
 * Turns the next PropertyChanged notification for one named property into a Task<bool>: true if it
 * arrives before the timeout, false if the delay finishes first. The handler is attached before
 * the delay starts and is removed either inside itself on a match or in the continuation.
 * testClass shows the call pattern with a three-second wait.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

    public class PropertyChangedWaiter<T> where T : INotifyPropertyChanged
{
        private readonly T _target;
        private readonly string _propertyName;

        public PropertyChangedWaiter(T target, string propertyName)
        {
            _target = target ?? throw new ArgumentNullException(nameof(target));
            _propertyName = propertyName ?? throw new ArgumentNullException(nameof(propertyName));
        }

        public Task<bool> WaitForPropertyChangeAsync(TimeSpan timeout, CancellationToken cancellationToken = default)
        {
            var tcs = new TaskCompletionSource<bool>();

            PropertyChangedEventHandler? handler = null;
            handler = (sender, e) =>
            {
                // Notifications for any other property name are ignored and the wait continues.
                if (e.PropertyName == _propertyName)
                {
                    tcs.SetResult(true);
                    _target.PropertyChanged -= handler;
                }
            };
            _target.PropertyChanged += handler;
            Task? timeoutTask = Task.Delay(timeout, cancellationToken);

            // If the token is cancelled, the delay task is cancelled, and the continuation, bound
            // to the same token, is cancelled too, so awaiting the result throws
            // OperationCanceledException, as the catch in testClass expects.
            return Task.WhenAny(tcs.Task, timeoutTask).ContinueWith(t =>
            {
                _target.PropertyChanged -= handler; // Ensure to unsubscribe in case of timeout or cancellation

                // WhenAny yields whichever task finished first, so comparing it with tcs.Task
                // tells a property change apart from the delay running out.
                return t.Result == tcs.Task; // Return true if the property changed, false otherwise
            }, cancellationToken);
        }
}

public class testClass
{
    private async void tast()
    {
        var obj = new MyObject(); // 示例对象
                                  // 创建PropertyChangedWaiter辅助类对象
        var waiter = new PropertyChangedWaiter<MyObject>(obj, nameof(MyObject.MyProperty));

        try
        {
            // 等待最多 3 秒钟，直到 MyProperty 发生更改
            bool propertyChanged = await waiter.WaitForPropertyChangeAsync(TimeSpan.FromSeconds(3));

            if (propertyChanged)
            {
                Console.WriteLine("MyProperty has changed within 3 seconds!");
            }
            else
            {
                Console.WriteLine("No change to MyProperty within 3 seconds.");
            }
        }
        catch (OperationCanceledException)
        {
            Console.WriteLine("Waiting for property change was cancelled.");
        }
    }
}
