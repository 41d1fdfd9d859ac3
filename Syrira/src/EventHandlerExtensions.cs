using System;

/// <summary>
/// Handlers run synchronously on the raising thread; their exceptions reach the caller.
/// </summary>
static class EventHandlerExtensions
{
    /// <summary>
    /// Raises the event.
    /// </summary>
    /// <typeparam name="TEventArgs">The type of the event args.</typeparam>
    /// <param name="eventHandler">The event.</param>
    /// <param name="sender">The sender.</param>
    /// <param name="eventArgs">The event args.</param>
    public static void Raise<TEventArgs>(this EventHandler<TEventArgs> eventHandler, object sender, TEventArgs eventArgs) where TEventArgs: EventArgs
    {
        // The argument is a copy, so unsubscribing elsewhere cannot null it after this check.
        if (eventHandler != null)
        {
            eventHandler(sender, eventArgs);
        }
    }

    /// <summary>
    /// Raises the event.
    /// </summary>
    /// <param name="eventHandler">The event.</param>
    /// <param name="sender">The sender.</param>
    /// <param name="eventArgs">The event args.</param>
    public static void Raise(this EventHandler eventHandler, object sender, EventArgs eventArgs)
    {
        if (eventHandler != null)
        {
            eventHandler(sender, eventArgs);
        }
    }
}
