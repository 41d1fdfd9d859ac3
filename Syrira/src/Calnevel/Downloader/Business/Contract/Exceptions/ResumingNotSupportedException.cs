/*
 * Parameterless Exception subclass that carries no message; callers tell it apart by its type
 * alone.
 */
using System;

namespace Calnevel.Downloader.Business.Contract.Exceptions
{
    public class ResumingNotSupportedException : Exception
    {
        #region

        public ResumingNotSupportedException()
        {
        }

        #endregion
    }
}
