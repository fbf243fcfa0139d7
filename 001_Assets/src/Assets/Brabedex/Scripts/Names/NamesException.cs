/*
 * Defines the names error and a nested error for a missing item, naming it in the message.
 */
using System;

namespace Assets.Brabedex.Scripts.Names
{
    public class NamesException : Exception
    {
        public NamesException(string message) : base(message)
        {
        }

        public class ItemDoesNotExist : NamesException
        {
            public ItemDoesNotExist(string itemName) : base(itemName + " does not exist")
            {
            }
        }
    }
}
