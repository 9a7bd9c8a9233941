using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The story log entries of levels 1 to 5; an entry shows in the log sheet once it is found.
/// </summary>
public class LogManager : SingletonTemplate<LogManager>
{
    [Serializable]
    public struct LogLevel
    {
        public LogItem[] logs;
    }

    /// <summary>
    /// Index 0 holds level 1.
    /// </summary>
    public LogLevel[] levels;

    /// <summary>
    /// Marks every entry with this key as found.
    /// </summary>
    public void Logged(string key)
    {
        for (int i = 0; i < levels.Length; i++)
        {
            // LogItem is a struct, so the array element itself is changed.
            for (int j = 0; j < levels[i].logs.Length; j++)
            {
                if (levels[i].logs[j].logKey == key)
                {
                    levels[i].logs[j].found = true;
                }
            }
        }
    }

    /// <summary>
    /// The found entries of a level (1 to 5); empty for a level out of range.
    /// </summary>
    public LogItem[] GetLoggedLevels(int level)
    {
        List<LogItem> found = new List<LogItem>();
        if (level >= 1 && level <= levels.Length)
        {
            foreach (LogItem log in levels[level - 1].logs)
            {
                if (log.found)
                {
                    found.Add(log);
                }
            }
        }
        return found.ToArray();
    }

    #region Save & Load

    public LogSaveModel SaveModel()
    {
        LogSaveModel model = new LogSaveModel();
        model.logs = new LogSaveModel.LogSaveItem[levels.Length][];
        for (int i = 0; i < levels.Length; i++)
        {
            LogItem[] logs = levels[i].logs;
            model.logs[i] = new LogSaveModel.LogSaveItem[logs.Length];
            for (int j = 0; j < logs.Length; j++)
            {
                model.logs[i][j].logKey = logs[j].logKey;
                model.logs[i][j].found = logs[j].found;
            }
        }
        return model;
    }

    /// <summary>
    /// Matches saved entries to this level's entries by key; entries not in the model keep their
    /// state.
    /// </summary>
    public void LoadModel(LogSaveModel model)
    {
        for (int i = 0; i < levels.Length && i < model.logs.Length; i++)
        {
            foreach (LogSaveModel.LogSaveItem saved in model.logs[i])
            {
                for (int j = 0; j < levels[i].logs.Length; j++)
                {
                    if (levels[i].logs[j].logKey == saved.logKey)
                    {
                        levels[i].logs[j].found = saved.found;
                    }
                }
            }
        }
    }

    #endregion
}
