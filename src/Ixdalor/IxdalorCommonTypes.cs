/*
 * Shared enums and one struct for the Ixdalor API: call status results, numeric error codes,
 * corner positions and a choice of server environment.
 */
namespace Ixdalor
{
    public enum AnalyticsServerError {
        /// <summary>
        /// Codes are given explicitly, so each member keeps its number even if members are
        /// reordered or new ones are added.
        /// </summary>
        InvalidResponse                     = 30001,
        EventRejected                       = 30002,
        EventSizeTooLarge                   = 30003,
        EventPropertySizeTooLarge           = 30004,
        EventContainsInvalidArray           = 30005,
    };

    public struct CString {
        public uint __CAPI_REFCOUNT;
        public System.IntPtr thisObj;
        public System.IntPtr  c_str;
    };

    public enum CancelableAPIStatus
    {
        /// <summary>
        /// Only success is pinned to 0; Error and Cancel follow implicitly as 1 and 2, and the
        /// other status enums count the same way.
        /// </summary>
        CancelableAPIStatusSuccess = 0,
        CancelableAPIStatusError,
        CancelableAPIStatusCancel
    };

    public enum CommonAPIError {
        InvalidSession                      = 20001,
        MethodMissingArgument               = 20002,
        MethodInvalidArgument               = 20003,
        MethodNotImplemented                = 20004,
        MethodNotSupported                  = 20005,
    };

    public enum DismissableAPIStatus
    {
        DismissableAPIStatusSuccess = 0,
        DismissableAPIStatusError,
        DismissableAPIStatusDismiss
    };

    public enum Gravity {
        TopLeft = 0,
        TopRight = 1,
        BottomLeft = 2,
        BottomRight = 3
    };

    public enum ServerEnvironment
    {
        Production = 0,
        Sandbox
    };

    public enum SimpleAPIStatus
    {
        SimpleAPIStatusSuccess = 0,
        SimpleAPIStatusError
    };
}
