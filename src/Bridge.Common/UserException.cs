using System;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// An error the caller made, told by its message
    /// </summary>
    public class UserException : Exception
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="inMessage">Message</param>
        public UserException(string inMessage)
            : base(inMessage)
        {
        }
    }
}
