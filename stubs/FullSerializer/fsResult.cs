// Stands in for the FullSerializer library (not served by any registry): fsResult, the outcome of a
// serialization step, a failure flag and the warnings or errors gathered on the way.
using System;
using System.Collections.Generic;

namespace FullSerializer
{
    public struct fsResult
    {
        public static readonly fsResult Success = new fsResult();

        private bool _failed;
        private List<string> _messages;

        public static fsResult Warn(string warning)
        {
            return new fsResult { _messages = new List<string> { warning } };
        }

        public static fsResult Fail(string error)
        {
            return new fsResult { _failed = true, _messages = new List<string> { error } };
        }

        public static fsResult operator +(fsResult a, fsResult b)
        {
            List<string> messages = a._messages;
            if (b._messages != null)
            {
                messages = a._messages == null ? new List<string>() : new List<string>(a._messages);
                messages.AddRange(b._messages);
            }

            return new fsResult { _failed = a._failed || b._failed, _messages = messages };
        }

        public bool Failed => _failed;

        public bool HasWarnings => _messages != null && _messages.Count > 0;

        public string FormattedMessages => _messages == null ? string.Empty : string.Join(",\n", _messages);

        /// <summary>
        /// This returns nothing here. The library's AssertSuccess and AssertSuccessWithoutWarnings
        /// return the fsResult, so calls can be chained.
        /// </summary>
        public void AssertSuccess()
        {
            if (_failed)
                throw new Exception(FormattedMessages);
        }

        public void AssertSuccessWithoutWarnings()
        {
            if (_failed || HasWarnings)
                throw new Exception(FormattedMessages);
        }
    }
}
