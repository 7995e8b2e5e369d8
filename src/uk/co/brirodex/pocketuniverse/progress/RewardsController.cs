/*
 * Hands out daily rewards by unlocking one entry of the rewards array for each play day.
 * Initialize runs CheckDay. CheckDay compares today's UTC day number with the day stored in
 * PlayerPrefs, moves the saved index forward when a later day has arrived, and then unlocks the
 * gift at that index.
 */
namespace uk.co.brirodex.pocketuniverse.progress
{
    using System;
    using uk.co.brirodex.pocketuniverse.game;
    using UnityEngine;

    public class RewardsController : MonoBehaviour
    {
        
        public DailyRewards[] rewards;
        public string RewardMessage;
        
        #region Public-Methods
        public void Initialize()
        {
            this.CheckDay();
        }
        #endregion
        
        #region Private-Methods

        public void CheckDay()
        {
            int currentItem = PlayerPrefs.GetInt("DailyRewards/CurrentPlays", 0);
            int lastPlayDate = PlayerPrefs.GetInt("DailyRewards/LastPlayDate", -1);

            // This gives the count of whole UTC days since the Unix epoch.
            TimeSpan timeSpan = DateTime.UtcNow - new DateTime(1970, 1, 1);

            int day = (int)timeSpan.TotalDays;
            // A value of -1 marks the first run: today is stored and the index stays at its
            // default of 0.
            if (lastPlayDate == -1)
            {
                PlayerPrefs.SetInt("DailyRewards/LastPlayDate", day);
                lastPlayDate = day;
            }
            else
            {
                //Moves on to the next gift on the first launch of a later day.
                if (day - lastPlayDate >= 1)
                {
                    currentItem++;
                    PlayerPrefs.SetInt("DailyRewards/CurrentPlays", currentItem);
                    PlayerPrefs.SetInt("DailyRewards/LastPlayDate", day);
                }
            }
            //Give free power now.
            this.UnlockGift(currentItem);
        }

        public void UnlockGift(int index)
        {
            // An index past the end of the array does nothing. An entry that is already unlocked
            // is skipped, so a second launch on the same day shows no reward.
            if (rewards.Length > index)
            {
                if (Bootstrap.GetInstance().Progress.IsLocked(rewards[index].Key))
                {
                    DailyRewards reward = rewards[index];
                    Bootstrap.GetInstance().Progress.SetLocked(reward.Key, false);
                    Bootstrap.GetInstance().MainMenu.MainMenuView.ShowDailyReward(reward.Image);
                }
            }
        }
        #endregion
    }

    [Serializable]
    public class DailyRewards
    {
        public Texture2D Image;
        public UnlockableKey Key;
    }
}
