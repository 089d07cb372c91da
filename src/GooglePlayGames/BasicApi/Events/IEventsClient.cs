using System;
using System.Collections.Generic;
using System.Linq;

using GooglePlayGames.OurUtils;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// Event operations of the game-services client. Fetch results come back through callbacks,
    /// while IncrementEvent returns without one. stepsToIncrement is uint, so a count can only grow
    /// through this call and a negative step cannot be passed.
    /// </summary>
    public interface IEventsClient
    {
        /// <summary>
        /// Fetches all events currently defined for the current game/player combination.
        /// </summary>
        /// <param name="source">Whether to load from network or cache.</param>
        /// <param name="callback">Callback when this operation completes. Not null.</param>
        void FetchAllEvents(DataSource source, Action<ResponseStatus, List<IEvent>> callback);

        /// <summary>
        /// Fetches the events by the given event ID.
        /// </summary>
        /// <param name="source">Whether to load from network or cache.</param>
        /// <param name="eventId">Event ID.</param>
        /// <param name="callback">Callback when this operation completes. Not null.</param>
        void FetchEvent(DataSource source, string eventId,
            Action<ResponseStatus, IEvent> callback);

        /// <summary>
        /// Increments the event by the given event ID.
        /// 
        /// Since this operation is asynchronous, you should not rely on obtaining updated
        /// values from the server when this call returns. Instead, provide a callback using the 
        /// <see cref="T:IEvent.SetEventUpdatedCallback"/> method that will be called when a new value
        /// is available from the server.
        /// </summary>
        /// <param name="eventId">Event ID.</param>
        /// <param name="stepsToIncrement">The amount to increment the event counter by.</param>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
