// Replacement for the GameGrind achievements package (GameGrind.Journal), written from the game's calls.
// The achievements and their goals are game data, read by Load from the text asset "Achievements"
// (src/Resources/Achievements.json); their progress is kept in PlayerPrefs under "Journal".
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GameGrind
{
    [Serializable]
    public class Achievement
    {
        public string title;
        public int goal;
        public int progress;
        public bool completed;
    }

    public static class Journal
    {
        const string ProgressKey = "Journal";

        [Serializable]
        class AchievementList
        {
            public List<Achievement> achievements = new List<Achievement>();
        }

        public static List<Achievement> achievementMaster = new List<Achievement>();

        /// <summary>Reads the achievements, then the progress saved for each.</summary>
        public static void Load()
        {
            var asset = Resources.Load<TextAsset>("Achievements");
            achievementMaster = asset == null ? new List<Achievement>() : JsonUtility.FromJson<AchievementList>(asset.text).achievements;
            var saved = PlayerPrefs.GetString(ProgressKey);
            if (string.IsNullOrEmpty(saved)) return;
            foreach (var progress in JsonUtility.FromJson<AchievementList>(saved).achievements)
            {
                var achievement = Find(progress.title);
                if (achievement == null) continue;
                achievement.progress = progress.progress;
                achievement.completed = progress.completed;
            }
        }

        public static void Save()
        {
            var list = new AchievementList { achievements = achievementMaster };
            PlayerPrefs.SetString(ProgressKey, JsonUtility.ToJson(list));
        }

        public static void Increment(string title, int amount)
        {
            var achievement = Find(title);
            if (achievement != null) SetValue(title, achievement.progress + amount, true, false);
        }

        /// <summary>
        /// Sets the progress. completeAtGoal: the achievement completes once the progress reaches its
        /// goal. onlyRaise: a value under the progress already made is ignored.
        /// </summary>
        public static void SetValue(string title, int value, bool completeAtGoal, bool onlyRaise)
        {
            var achievement = Find(title);
            if (achievement == null || (onlyRaise && value <= achievement.progress)) return;
            achievement.progress = value;
            if (completeAtGoal && !achievement.completed && value >= achievement.goal)
            {
                achievement.completed = true;
                Debug.Log("Achievement completed: " + title);
            }
        }

        static Achievement Find(string title) => achievementMaster.FirstOrDefault(a => a.title == title);
    }
}
