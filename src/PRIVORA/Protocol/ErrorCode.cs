namespace PRIVORA.Protocol
{
    /// <summary>Return codes of a failed room join, as Photon numbers them.</summary>
    public static class ErrorCode
    {
        public const short GameFull = 32765;
        public const short GameDoesNotExist = 32758;
    }
}
