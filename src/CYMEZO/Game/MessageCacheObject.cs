/*
 * Pairs a ticket number with the list of messages held under it.
 */
using DrasaNia;
using DrasaNia.Framework;
using System.Collections.Generic;

// 缓存池
namespace CYMEZO.Game
{
	public class MessageCacheObject
    {
        public int TicketID;
        public List<Message> cachedMessage;
    }
}
