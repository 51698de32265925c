using System;
using System.Collections.Generic;
using TorroLor;
using UniRx;

namespace DrasaRa.Bathyscapher.Model.Messaging
{
    /// <summary>
    /// Queues short messages. Message holds the one to show, null when the queue is empty.
    /// </summary>
    public class ShortMessagingManager
    {
        private readonly LinkedList<ShortMessage> queue = new LinkedList<ShortMessage>();
        private readonly ReactiveProperty<ShortMessage> message = new ReactiveProperty<ShortMessage>();

        public IObservable<ShortMessage> Message => message;

        /// <summary>
        /// With replaceWaiting, a waiting message of the same type is replaced instead of queueing
        /// another, so a burst of the same notice is shown once.
        /// </summary>
        public void AddMessage(ShortMessageType type, Block onClick = null, string quantity = null, bool replaceWaiting = false)
        {
            var added = new ShortMessage { type = type, onClick = onClick, quantity = quantity };

            if (replaceWaiting)
            {
                for (var node = queue.First; node != null; node = node.Next)
                {
                    if (node != queue.First && node.Value.type == type)
                    {
                        node.Value = added;
                        return;
                    }
                }
            }

            queue.AddLast(added);
            message.Value = queue.First.Value;
        }

        /// <summary>
        /// Drops the shown message; the next one, if any, becomes current.
        /// </summary>
        public void DeleteCurrentMessage()
        {
            if (queue.Count > 0)
            {
                queue.RemoveFirst();
            }

            message.Value = queue.Count > 0 ? queue.First.Value : null;
        }
    }
}
