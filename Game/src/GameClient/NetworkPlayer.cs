/*
 * Represents a player by a guid string and makes == and != compare players by that guid, treating
 * two nulls as equal.
 */
namespace GameClient
{
    public class NetworkPlayer
    {
        public string guid;

        public NetworkPlayer(string guid)
        {
            this.guid = guid;
        }

        public static bool operator ==(NetworkPlayer lhs, NetworkPlayer rhs)
        {
            // Casting to object avoids calling this operator again; if only one side is null, the
            // result is false.
            if (((object)lhs == null) && ((object)rhs == null))
            {
                return true;
            }
            if (((object)lhs == null) ^ ((object)rhs == null))
            {
                return false;
            }
            return lhs.guid == rhs.guid;
        }

        public static bool operator !=(NetworkPlayer lhs, NetworkPlayer rhs)
        {
            return !(lhs == rhs);
        }

    }
}
