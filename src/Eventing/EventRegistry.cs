using System;
using System.Collections.Generic;

using Norvetor.Common.Factories;


namespace Norvetor.Common.Eventing {

    /// <summary>
    /// A collection of subscribers responsible for eventing.
    /// </summary>
    internal class EventRegistry : SingletonFactory<EventRegistry>, IDisposable {
        #region Private Fields

        /// <summary>
        /// Holds the collection of available event subscribers
        /// </summary>
        private Dictionary<Type, List<Action<EventArgs>>> eventSubscribers;

        #endregion // Private Fields


        #region Internal Methods

        /// <summary>
        /// Creates specified event and calls its consumers from subscribers.
        /// </summary>
        /// <param name="args">See: EventArgs</param>
        internal void CreateEvent( EventArgs args ) {
            // A copy is taken so that a handler can register or unregister during dispatch without
            // changing the list being iterated.
            List<Action<EventArgs>> subscribers = GetSubscribers( args.GetType(), true );
            if (subscribers == null) {

                // No subscriber has ever registered for this exact runtime type; handlers
                // registered for base types are not called.
                return;
            }

            // Handlers run one after another on the caller's thread; if one throws, the rest are
            // skipped.
            subscribers.ForEach(s => s.Invoke(args));
        }


        /// <summary>
        /// Vanish the method instance from the given event types. ! The ref for method has to be exactly same !  
        /// </summary>
        /// <param name="eventsInterestedIn">The event interested in type</param>
        internal void UnregisterEventConsumer( Type eventsInterestedIn, Action<EventArgs> method ) {

            // Removal matches delegates by equality, so a new lambda with the same body will not
            // match. An empty list stays in the dictionary.
            GetSubscribers( eventsInterestedIn )?.Remove( method );

        }

        /// <summary>
        /// Registers the given method as a consumer for the event specified.
        /// </summary>
        /// <param name="eventsInterestedIn">The declared type to be listened</param>
        /// <param name="method">Method reference</param>
        internal void RegisterEventConsumer( Type eventsInterestedIn, Action<EventArgs> method ) {
            // The Contains check makes registration idempotent, so the same delegate is never
            // called twice for one event.
            if (eventSubscribers.ContainsKey( eventsInterestedIn )) {

                var list = GetSubscribers( eventsInterestedIn );
                if (!list.Contains( method )) {
                    list.Add( method );
                }
            } else {

                eventSubscribers.Add( eventsInterestedIn, new List<Action<EventArgs>>() { method } );
            }
        }

        #endregion // Internal Methods


        #region Private Constructors

        private EventRegistry() {

            eventSubscribers = new Dictionary<Type, List<Action<EventArgs>>>();

        }
        #endregion // Private Constructors



        #region Private Methods

        /// <summary>
        /// When returnAsNewList is false, the live list is returned, and changes to it go straight
        /// into the registry.
        /// </summary>
        private List<Action<EventArgs>> GetSubscribers( Type interestedIn, bool returnAsNewList = false ) {
            if (!eventSubscribers.TryGetValue( interestedIn, out List<Action<EventArgs>> subscribers )) return null;
            if (returnAsNewList) {
                return new List<Action<EventArgs>>( subscribers );
            } else {
                return subscribers;
            }
        }

        #endregion // Private Methods


        #region IDisposable Implementation

        public void Dispose() {
            foreach (KeyValuePair<Type, List<Action<EventArgs>>> kvp in eventSubscribers) {

                // Every subscriber is dropped, so none is called after disposal.
                kvp.Value.Clear();

            }
        }

        #endregion // IDisposable Implementation
    }
}
