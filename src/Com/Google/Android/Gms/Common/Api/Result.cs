/*
 * Contract for an operation result that reports its status, consumed by ResultCallback.
 */
namespace Com.Google.Android.Gms.Common.Api
{
    public interface Result
    {
        Status getStatus();
    }
}
