/*
 * Pairs an event type with a consumer method. Both are fixed at construction because the setters
 * are private, and neither is checked for null.
 */
using System;

namespace Norvetor.Common.Eventing {

    /// <summary>
    /// Represents the container to hold the listeners.
    /// </summary>
    internal class EventRegistryEntry {
        #region Public Constructors

        internal EventRegistryEntry( Type interestedIn, Action<EventArgs> method ) {
            InterestedIn = interestedIn;
            Method = method;
        }

        #endregion // Public Constructors

        #region Internal Properties

        internal Type InterestedIn { get; private set; }
        internal Action<EventArgs> Method { get; private set; }

        #endregion // Internal Properties
    }
}
