/*
 * A database error carrying an ErrorCode that callers can test; the message defaults to the code's
 * name.
 */
using System;

namespace PELDEBEX.ServerCluster.CustomException
{
    public enum ErrorCode
    {
        Unknown,
        AppointmentIdInCalendar
    }

    public class DatabaseException : Exception
    {
        public DatabaseException(ErrorCode errorCode, string message = null)
            : base(message ?? errorCode.ToString())
        {
            ErrorCode = errorCode;
        }

        public ErrorCode ErrorCode { get; }
    }
}
