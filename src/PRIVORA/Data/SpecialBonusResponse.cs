/*
 * Declares an empty response type whose only member is a parameterless constructor.
 */
using Newtonsoft.Json;

using System.Collections.Concurrent;
using ExitGames.Client.Photon;

namespace PRIVORA.Data
{
    public class SpecialBonusResponse
    {
        public SpecialBonusResponse()
        {

        }
    }
}
