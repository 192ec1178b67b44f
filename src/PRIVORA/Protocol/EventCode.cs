namespace PRIVORA.Protocol
{
    /// <summary>Codes of the events the server raises, handed to NetworkManager.OnEvent with their parameters.</summary>
    public enum EventCode : byte
    {
        /// <summary>Jackpot balances of every slot (MessageCode.JACKPOT_INFO_LIST, a JSON array of SlotJackpotInfo).</summary>
        SLOT_PROGRESSIVE_INFO = 1,
        /// <summary>The progressive amount of the slot being played (MessageCode.SLOT_PROGRESSIVE, a long).</summary>
        SLOT_PROGRESSIVE = 2,
    }
}
