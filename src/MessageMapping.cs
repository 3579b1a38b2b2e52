/*
 * Keeps a one-to-one pairing between opcode strings and message types in two dictionaries that are
 * always each other's inverse. Lookups work in both directions and return null for unknown keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 与网络消息协议一些处理
/// </summary>
public class MessageMapping
{
    private IDictionary<string, Type> _opCodeKeyMap = new Dictionary<string, Type>();
    private IDictionary<Type, string> _classKeyMap = new Dictionary<Type, string>();

    public void AddMapping(string opCode, Type messageType)
    {
        // A null opcode or null type is ignored silently.
        if (opCode == null || messageType == null)
        {
            return;
        }
        // Both duplicate checks run before either add, so a rejected pair leaves both maps
        // untouched, and the first mapping registered for a key wins.
        if (_opCodeKeyMap.ContainsKey(opCode))
        {
            Debug.LogWarningFormat("[MessageMapping] AddMapping opCode exists: {0}", opCode);
            return;
        }
        if (_classKeyMap.ContainsKey(messageType))
        {
            Debug.LogWarningFormat("[MessageMapping] AddMapping messageType exists: {0}", messageType);
            return;
        }
        _opCodeKeyMap.Add(opCode, messageType);
        _classKeyMap.Add(messageType, opCode);
    }

    public string GetMessageOpCode(Type messageClass)
    {
        if (_classKeyMap.ContainsKey(messageClass))
        {
            return _classKeyMap[messageClass];
        }
        return null;
    }

    public Type GetMessageClass(string opCode)
    {
        if (_opCodeKeyMap.ContainsKey(opCode))
        {
            return _opCodeKeyMap[opCode];
        }
        return null;
    }

    public void dump()
    {

    }
}
