/*
 * Parameterless Exception subclass with no message; catch blocks can single it out by type.
 */
using System;

namespace Calnevel.Downloader.Business.Contract.Exceptions
{
    public class TooManyRetriesException : Exception
    {
        #region

        public TooManyRetriesException()
        {
        }

        #endregion
    }
}
