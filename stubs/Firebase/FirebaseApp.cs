// Stand-in for Firebase App (the SDK's base: app object, dependency check, errors); no server behind it.
using System;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableDisabled, UnavailableInvalid, UnavilableMissing, UnavailablePermission, UnavailableUpdaterequired, UnavailableUpdating, UnavailableOther }

    public sealed class FirebaseApp
    {
        static readonly FirebaseApp instance = new FirebaseApp();
        public static FirebaseApp DefaultInstance { get { return instance; } }
        public string Name { get { return "[DEFAULT]"; } }

        // Always available, completed at once.
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync() { return Task.FromResult(DependencyStatus.Available); }
        public static Task<DependencyStatus> CheckDependenciesAsync() { return Task.FromResult(DependencyStatus.Available); }
    }

    // The error a failed Firebase task carries (inside the task's AggregateException).
    public class FirebaseException : Exception
    {
        public int ErrorCode { get; private set; }
        public FirebaseException(int errorCode, string message) : base(message) { ErrorCode = errorCode; }
    }
}
