/*
 * Serializable save form of logs as jagged arrays of key/found pairs.
 */
using System;
using UnityEngine;

[Serializable]
public struct LogSaveModel
{
    public LogSaveItem[][] logs;

    [Serializable]
    public struct LogSaveItem
    {
        public string logKey;
        public bool found;
    }
}
