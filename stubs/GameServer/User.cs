// A player's state on the game server stand-in, kept in memory.
using System.Collections.Generic;

namespace GameServer
{
    public sealed class User
    {
        public User(int id)
        {
            Id = id;
        }

        public int Id { get; private set; }
        public int Gold = 100;
    }
}
