/*
 * An empty protobuf contract type with no members, so an instance serializes to nothing.
 */
using ProtoBuf;

namespace CYMEZO.Game
{
    [ProtoContract]
    public class ChatLinkData
    {
        #region Properties (1)

        #endregion Properties
    }
}
