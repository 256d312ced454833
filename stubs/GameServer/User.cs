// A player's state on the game server stand-in, kept in memory while the program runs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public sealed class User
    {
        public const int LifeMax = 5;
        /// <summary>Seconds for one life to come back.</summary>
        public const long LifeInterval = 1800;

        public User(int id, long now)
        {
            Id = id;
            FreeGold = 100;
            Messages.Add(new Message
            {
                Id = 1, Text = "Welcome! A gift for you.", Type = 1, Item = 1, Count = 1, Gift = GiftKind.Item, Time = now, Expire = now + 7 * 86400,
            });
            News.Add(new News { Id = 1, Title = "Welcome", Body = "<p>Thank you for playing.</p>" });
            News.Add(new News { Id = 2, Title = "How to play", Body = "<p>Line up three of a kind.</p>" });
        }

        public int Id { get; private set; }
        /// <summary>The newest session; an older one belongs to a device that was signed out.</summary>
        public string CurrentSession;
        /// <summary>Set by user/facebook; 0 for a guest.</summary>
        public long FacebookId;
        public int PaidGold;
        public int FreeGold;
        public int ChargeMoneyTotal;
        public int ChargeMoneyThisMonth;
        public string Birth = string.Empty;
        public string RegistrationId = string.Empty;
        /// <summary>Server time at which every life is back; at or before now, lives are full.</summary>
        public long RecoveryTime;
        /// <summary>Cleared stages: id to {score, grade}.</summary>
        public readonly Dictionary<int, int[]> Stages = new Dictionary<int, int[]>();
        public readonly Dictionary<int, int> Items = new Dictionary<int, int>();
        /// <summary>The stage being played and its session, from stage/start.</summary>
        public string StageSession = string.Empty;
        public int SessionStage;
        public readonly List<Message> Messages = new List<Message>();
        public readonly List<News> News = new List<News>();
        public readonly HashSet<int> ReadNews = new HashSet<int>();
        /// <summary>Gate stage id to its state.</summary>
        public readonly Dictionary<int, Gate> Gates = new Dictionary<int, Gate>();
        public int SelectedSheet;
        /// <summary>Bingo sheet id to each mission's state: -1 cleared, else the progress.</summary>
        public readonly Dictionary<int, List<int>> BingoMissions = new Dictionary<int, List<int>>();
        /// <summary>Lines rewarded, as "sheet:line".</summary>
        public readonly HashSet<string> BingoRewarded = new HashSet<string>();
        /// <summary>Bridge transaction id to the product bought.</summary>
        public readonly Dictionary<string, string> Deposits = new Dictionary<string, string>();
        public int Invites;
        /// <summary>Continues the player may take by watching a video ad; none unless a test sets some.</summary>
        public int Ads;

        public int Gold { get { return PaidGold + FreeGold; } }

        /// <summary>The deepest stage cleared, 0 for none.</summary>
        public int Deepest { get { return Stages.Count == 0 ? 0 : Stages.Keys.Max(); } }

        /// <summary>Spends free gold first; false, and nothing spent, when short.</summary>
        public bool Spend(int gold)
        {
            if (Gold < gold) return false;
            int free = Math.Min(FreeGold, gold);
            FreeGold -= free;
            PaidGold -= gold - free;
            return true;
        }

        public int Lives(long now)
        {
            if (RecoveryTime <= now) return LifeMax;
            return LifeMax - (int)((RecoveryTime - now + LifeInterval - 1) / LifeInterval);
        }

        /// <summary>Takes one life; false when none is left.</summary>
        public bool SpendLife(long now)
        {
            if (Lives(now) <= 0) return false;
            RecoveryTime = Math.Max(RecoveryTime, now) + LifeInterval;
            return true;
        }

        /// <summary>Gives lives back, up to the maximum.</summary>
        public void AddLives(long now, int count)
        {
            RecoveryTime = Math.Max(RecoveryTime - count * LifeInterval, now);
        }
    }

    public enum GiftKind { None, Life, Item }

    public sealed class Message
    {
        public int Id;
        /// <summary>The sender's Facebook id, 0 for the game.</summary>
        public long From;
        public string Text;
        /// <summary>0 plain, 1 with a reward.</summary>
        public int Type;
        /// <summary>The item id of an item reward.</summary>
        public int Item;
        public int Count;
        public GiftKind Gift;
        /// <summary>The gate stage a friend opened with this message, 0 for none.</summary>
        public int Stage;
        public long Time;
        public long Expire;
        public bool Read;
    }

    public sealed class News
    {
        public int Id;
        public string Title;
        /// <summary>The page, in HTML.</summary>
        public string Body;
    }

    public sealed class Gate
    {
        /// <summary>Server time at which the gate opens by itself.</summary>
        public long Unlock;
        public bool Open;
        /// <summary>Facebook ids of the friends who opened it.</summary>
        public readonly List<long> Helpers = new List<long>();
    }
}
