using System;
using System.Collections.Generic;
using CYMEZO.Game;
using DrasaNia.Framework;

/// <summary>
/// 聊天助手。
/// </summary>
public static class ChatHelper
{
    /// <summary>
    /// 将消息加入消息列表。
    /// </summary>
    /// <typeparam name="T">消息键类型。</typeparam>
    /// <param name="dictionary">存放消息列表的字典。</param>
    /// <param name="item">消息键。</param>
    /// <param name="message">消息内容。</param>
    /// <param name="maxCapacity">消息池最大容量。</param>
    public static void AddMessage<T>(this Dictionary<T, List<ChatMessage>> dictionary, T item, ChatMessage message, Int32 maxCapacity)
    {
        // A new list is allocated on every call but is stored only when the key is missing.
        List<ChatMessage> list = new List<ChatMessage>();

        if (!dictionary.ContainsKey(item))
        {
            dictionary.Add(item, list);
        }

        // Goes through the capped overload, so every per-key list keeps the same size limit.
        dictionary[item].AddMessage(message, maxCapacity);
    }

    /// <summary>
    /// 将消息加入消息列表。
    /// </summary>
    /// <param name="messageList">存放消息列表。</param>
    /// <param name="message">消息内容。</param>
    /// <param name="maxCapacity">消息池最大容量。</param>
    public static void AddMessage(this IList<ChatMessage> messageList, ChatMessage message, Int32 maxCapacity)
    {
        // Drops the oldest message first. Only one is removed, so a list already over capacity
        // stays over it. With maxCapacity 0 or less, RemoveAt runs on an empty list and throws.
        if (messageList.Count >= maxCapacity)
        {
            messageList.RemoveAt(0);
        }

        messageList.Add(message);
    }
}
