/*
 * Byte values naming built-in operations; BaseOperation casts codes to this enum only for log
 * text, so values not listed here print as plain numbers.
 */
namespace Obravel.Operations.Types
{
    public enum BaseOperationCode : byte
    {
        Leave = 254,
        RaiseEvent = 253,
        SetProperties = 252,
        GetProperties = 251,
        Ping = 249,
        ChangeGroups = 248,
        Authenticate = 230,
        JoinLobby = 229,
        LeaveLobby = 228,
        CreateGame = 227,
        JoinGame = 226,
        JoinRandomGame = 225,
        DebugGame = 223,
        FiendFriends = 222
    }
}
