// Stand-in for Firebase App (the SDK's base: its errors); no server behind it.
using System;

namespace Firebase
{
    // The error a failed Firebase task carries (inside the task's AggregateException).
    public class FirebaseException : Exception
    {
        public int ErrorCode { get; private set; }
        public FirebaseException(int errorCode, string message) : base(message) { ErrorCode = errorCode; }
    }
}
