// Stand-in for an LXI chassis (see LxiDevice.cs): the state its sessions share.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Obnotra.Lxi.Communication;

namespace Obnotra.LxiStandIn
{
    /// <summary>
    /// Sessions, the device lock and the cards in use (per card: the sessions using it and
    /// whether each holds it exclusively). All members lock the instance.
    /// </summary>
    public sealed class Chassis
    {
        private readonly Dictionary<int, Session> sessions = new Dictionary<int, Session>();
        private readonly Dictionary<Tuple<int, int>, Dictionary<Session, bool>> cardUse = new Dictionary<Tuple<int, int>, Dictionary<Session, bool>>();
        private int nextSessionId;
        private Session lockOwner;

        internal Session OpenSession(string address)
        {
            lock (this)
            {
                Session session = new Session(nextSessionId++, address);
                sessions.Add(session.Id, session);
                return session;
            }
        }

        internal void CloseSession(Session session)
        {
            lock (this)
            {
                sessions.Remove(session.Id);
                ReleaseCards(session);
                if (lockOwner == session)
                {
                    lockOwner = null;
                }
                Monitor.PulseAll(this);
            }
        }

        /// <summary>The sessions connected now.</summary>
        public Session[] Sessions
        {
            get { lock (this) { return sessions.Values.OrderBy(s => s.Id).ToArray(); } }
        }

        /// <summary>The session with the specified id, or null.</summary>
        public Session FindSession(int id)
        {
            lock (this)
            {
                Session session;
                return sessions.TryGetValue(id, out session) ? session : null;
            }
        }

        /// <summary>
        /// Takes the device lock for the session, waiting up to timeout milliseconds while another
        /// session holds it; returns false when it stays taken.
        /// </summary>
        public bool Lock(Session session, int timeout)
        {
            lock (this)
            {
                DateTime end = DateTime.UtcNow.AddMilliseconds(Math.Max(timeout, 0));
                while (lockOwner != null && lockOwner != session)
                {
                    TimeSpan left = end - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero)
                    {
                        return false;
                    }
                    Monitor.Wait(this, left);
                }
                lockOwner = session;
                return true;
            }
        }

        /// <summary>Releases the device lock; false when another session holds it.</summary>
        public bool Unlock(Session session)
        {
            lock (this)
            {
                if (lockOwner != null && lockOwner != session)
                {
                    return false;
                }
                lockOwner = null;
                Monitor.PulseAll(this);
                return true;
            }
        }

        /// <summary>
        /// Marks the card used by the session. Refused (false) when another session holds it
        /// exclusively, or when exclusive use is asked while others use it, unless forced, which
        /// drops the other sessions' use.
        /// </summary>
        public bool UseCard(Session session, CardType type, int id, AccessType access)
        {
            lock (this)
            {
                Dictionary<Session, bool> users = Users(type, id, true);
                bool othersUse = users.Keys.Any(s => s != session);
                bool othersExclusive = users.Any(u => u.Key != session && u.Value);
                if (access == AccessType.ForceExclusiveAccess)
                {
                    users.Clear();
                }
                else if (othersExclusive || (access == AccessType.ExclusiveAccess && othersUse))
                {
                    return false;
                }
                users[session] = access != AccessType.MultiUserAccess;
                return true;
            }
        }

        /// <summary>Drops every session's use of the card.</summary>
        public void ReleaseCard(CardType type, int id)
        {
            lock (this)
            {
                cardUse.Remove(Tuple.Create((int)type, id));
            }
        }

        /// <summary>Drops the session's use of every card.</summary>
        public void ReleaseCards(Session session)
        {
            lock (this)
            {
                foreach (Dictionary<Session, bool> users in cardUse.Values)
                {
                    users.Remove(session);
                }
            }
        }

        /// <summary>Drops every use of every card.</summary>
        public void ReleaseAllCards()
        {
            lock (this)
            {
                cardUse.Clear();
            }
        }

        /// <summary>The sessions using the card, each with whether it holds it exclusively.</summary>
        public KeyValuePair<Session, bool>[] CardUsers(CardType type, int id)
        {
            lock (this)
            {
                return Users(type, id, false).ToArray();
            }
        }

        /// <summary>The ids of the cards of the type used by any session.</summary>
        public int[] UsedCards(CardType type)
        {
            lock (this)
            {
                return cardUse.Where(c => c.Key.Item1 == (int)type && c.Value.Count > 0).Select(c => c.Key.Item2).OrderBy(i => i).ToArray();
            }
        }

        /// <summary>The number of cards the session uses.</summary>
        public int UsedCardsOf(Session session)
        {
            lock (this)
            {
                return cardUse.Count(c => c.Value.ContainsKey(session));
            }
        }

        /// <summary>The number of cards used by any session.</summary>
        public int OpenedCardsCount
        {
            get { lock (this) { return cardUse.Count(c => c.Value.Count > 0); } }
        }

        private Dictionary<Session, bool> Users(CardType type, int id, bool create)
        {
            Tuple<int, int> key = Tuple.Create((int)type, id);
            Dictionary<Session, bool> users;
            if (!cardUse.TryGetValue(key, out users))
            {
                users = new Dictionary<Session, bool>();
                if (create)
                {
                    cardUse.Add(key, users);
                }
            }
            return users;
        }
    }
}
