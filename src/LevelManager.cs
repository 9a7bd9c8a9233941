using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Holds the saveable parts of one level: its props, doors and story triggers. The level's state
/// is kept in GameManager.levelInfo, keyed by level number.
/// </summary>
public class LevelManager : SingletonTemplate<LevelManager>
{
    public int level;
    public Prop[] props;
    public Door[] doors;
    public StoryTrigger[] storyTriggers;

    [Serializable]
    public struct LevelModel
    {
        public int level;
        public Prop.PropModel[] props;
        public Door.DoorModel[] doors;
        public StoryTrigger.StoryTriggerModel[] storyTriggers;
    }

    /// <summary>
    /// A level's manager belongs to its scene: the one kept from the level left before makes way
    /// for this one.
    /// </summary>
    protected override void Awake()
    {
        if (Instance)
        {
            DestroyImmediate(Instance.gameObject);
        }
        base.Awake();
    }

    void Start()
    {
        StartCoroutine(RestoreLevel());
    }

    IEnumerator RestoreLevel()
    {
        // Starts run in no set order. Waiting one frame lets GameManager.Start reset the clock and,
        // in the LoadGame scene, load the save before this level reads levelInfo.
        yield return null;

        LevelModel model;
        if (GameManager.Instance.levelInfo.TryGetValue(level, out model))
        {
            LoadModel(model);
        }
        CharacterManager.instance.currentLevel = level;

        // A rewarded ad after death restarts from here.
        CheckPoint.Instance.SaveCheckpoint();
    }

    /// <summary>
    /// Stores this level's state so it is restored when the level is entered again.
    /// </summary>
    public void SaveLevel()
    {
        GameManager.Instance.levelInfo[level] = SaveModel();
    }

    #region Save & Load

    public LevelModel SaveModel()
    {
        LevelModel model = new LevelModel();
        model.level = level;

        model.props = new Prop.PropModel[props.Length];
        for (int i = 0; i < props.Length; i++)
        {
            model.props[i] = props[i].SaveModel();
        }

        model.doors = new Door.DoorModel[doors.Length];
        for (int i = 0; i < doors.Length; i++)
        {
            model.doors[i] = doors[i].SaveModel();
        }

        model.storyTriggers = new StoryTrigger.StoryTriggerModel[storyTriggers.Length];
        for (int i = 0; i < storyTriggers.Length; i++)
        {
            model.storyTriggers[i] = storyTriggers[i].SaveModel();
        }

        return model;
    }

    /// <summary>
    /// Entries pair up by index; extra entries on either side are left alone.
    /// </summary>
    public void LoadModel(LevelModel model)
    {
        for (int i = 0; i < props.Length && i < model.props.Length; i++)
        {
            props[i].LoadModel(model.props[i]);
        }

        for (int i = 0; i < doors.Length && i < model.doors.Length; i++)
        {
            doors[i].LoadModel(model.doors[i]);
        }

        for (int i = 0; i < storyTriggers.Length && i < model.storyTriggers.Length; i++)
        {
            storyTriggers[i].LoadModel(model.storyTriggers[i]);
        }
    }

    #endregion
}
