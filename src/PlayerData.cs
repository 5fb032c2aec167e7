using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The saved progress: a record per scene holding a hole's best score and found secret, or a course's
/// best score and time, kept under "progress". The stats are kept apart under "stats".
/// </summary>
[Serializable]
public class PlayerData
{
    [Serializable]
    public class Record
    {
        public string Scene;
        public int BestScore;
        public int BestTime;
        public bool SecretFound;
    }

    public List<Record> Records = new List<Record>();

    /// <summary>
    /// Puts the saved progress and stats back into the game data; what has no record starts blank.
    /// </summary>
    public static void Load()
    {
        GameData gameData = GameScene.Instance.GameData;
        gameData.SaveData = PlayerPrefs.HasKey("progress") ? JsonUtility.FromJson<PlayerData>(PlayerPrefs.GetString("progress")) : new PlayerData();

        foreach (CourseData course in gameData.Courses)
        {
            Record record = gameData.SaveData.Find(course.Scene);
            course.BestScore = record.BestScore;
            course.BestTime = record.BestTime;

            foreach (HoleData hole in course.Holes)
            {
                record = gameData.SaveData.Find(hole.Scene);
                hole.BestScore = record.BestScore;
                hole.SecretFound = record.SecretFound;
            }
        }

        if (PlayerPrefs.HasKey("stats"))
            gameData.Stats = JsonUtility.FromJson<GameData.StatsData>(PlayerPrefs.GetString("stats"));
    }

    public static void Save()
    {
        GameData gameData = GameScene.Instance.GameData;
        PlayerData data = new PlayerData();

        foreach (CourseData course in gameData.Courses)
        {
            data.Records.Add(new Record { Scene = course.Scene, BestScore = course.BestScore, BestTime = course.BestTime });

            foreach (HoleData hole in course.Holes)
                data.Records.Add(new Record { Scene = hole.Scene, BestScore = hole.BestScore, SecretFound = hole.SecretFound });
        }

        gameData.SaveData = data;
        PlayerPrefs.SetString("progress", JsonUtility.ToJson(data));
        PlayerPrefs.SetString("stats", JsonUtility.ToJson(gameData.Stats));
        PlayerPrefs.Save();
    }

    private Record Find(string scene)
    {
        return Records.Find(record => record.Scene == scene) ?? new Record();
    }
}
