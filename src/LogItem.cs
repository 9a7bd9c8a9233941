/*
 * Serializable log entry keyed by subject, log and location, plus a found flag.
 */
using System;
using UnityEngine;

[Serializable]
public struct LogItem
{
    public string subjectKey;
    public string logKey;
    public string locationKey;

    [HideInInspector] public bool found;
}
