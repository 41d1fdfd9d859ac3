namespace Syrira.Infra.PortableLibrary.GraphicsExtensions
{
    #region

    using System;
    using System.Windows.Threading;

    #endregion

    /// <summary>
    /// Runs work on the thread that owns a WPF object.
    /// </summary>
    public static class DispatcherExtensions
    {
        #region Public Methods and Operators

        /// <summary>
        /// Runs the action on the owner's thread and waits for it to finish.
        /// </summary>
        public static void CrossThreadExecute(this DispatcherObject element, Action action)
        {
            if (element.CheckAccess())
            {
                action();
            }
            else
            {
                element.Dispatcher.Invoke(action);
            }
        }

        /// <summary>
        /// Queues the action on the owner's thread and returns at once.
        /// </summary>
        public static void AsyncCrossThreadExecute(this DispatcherObject element, Action action)
        {
            element.Dispatcher.BeginInvoke(action);
        }

        /// <summary>
        /// Reads a value on the owner's thread.
        /// </summary>
        public static T CrossThreadRead<T>(this DispatcherObject element, Func<T> read)
        {
            return element.CheckAccess() ? read() : element.Dispatcher.Invoke(read);
        }

        #endregion
    }
}
