namespace PRIVORA.Protocol
{
    /// <summary>
    /// The return code of an answer (OperationResponse.ReturnCode and the first value handed to
    /// OnLoginResult and OnSlotDetail). Anything other than SUCCESS is a refusal.
    /// </summary>
    public static class ReturnCode
    {
        public const short SUCCESS = 0;
        /// <summary>The account is signed in elsewhere; a forced login takes it over.</summary>
        public const short ALREADY_ONLINE = 1;
        /// <summary>The payload is a numeric error code.</summary>
        public const short EVENT_SERVER_ERROR = 2;
        public const short MAINTENANCE = 3;
        public const short FORCE_UPDATE_VERSION = 4;
    }
}
