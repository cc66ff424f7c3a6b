/*
 * Checks the daily reward menu by presetting in prefs when the last reward was taken and which
 * level was reached, then starting a session. HoursAgo writes that time in DateTime's default
 * string form for the current culture. Today scans the five day slots and returns the one showing
 * an arrow, or 0 if none, checking every slot's Claim button and Selected mark on the way.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DailyRewardTests
{
    const string Grid = "UiCanvasMainMenu/DailyReward/Background/MenuHolder/MenuGrid/";

    static string HoursAgo(double hours) { return "lastDailyRewards=" + DateTime.Now.AddHours(-hours); }

    static bool Open() { return Play.Get<Menu>("UiCanvasMainMenu/DailyReward").IsOpen; }

    static int Today()
    {
        // Only the arrow day may have an enabled Claim. The Selected check uses today as it stands
        // during the scan: with the arrow on day 3, days 1 and 2 are checked while today is still
        // 0 and must be selected, days 4 and 5 come after it is 3 and must not be; with no arrow
        // every day must be selected.
        int today = 0;
        for (int day = 1; day <= 5; day++)
        {
            if (Game.Find(Grid + "Day_" + day + "/Arrow").activeSelf)
            {
                Assert.Equal(0, today);
                Assert.True(Play.Get<Button>(Grid + "Day_" + day + "/Claim").enabled);
                today = day;
            }
            else
            {
                Assert.False(Play.Get<Button>(Grid + "Day_" + day + "/Claim").enabled);
                Assert.Equal(day < today || today == 0, Game.Find(Grid + "Day_" + day + "/Selected").activeSelf);
            }
        }
        return today;
    }

    [Fact]
    public void ClaimingTodaysRewardPaysItsCoinsAndKeepsThemAcrossStarts()
    {
        // 25 hours after a level 3 reward the menu opens on day 3; claiming closes it, shows 160
        // coins and stores level 4, and after quitting and starting again the menu stays shut with
        // the coins kept.
        using (Play play = new Play().Prefs(HoursAgo(25), "dailyRewadsLevel=3").Start(30))
        {
            Assert.True(Open());
            Assert.Equal(3, Today());
            play.Run("send ShoeStandScene/HolderCamera/SceneCamera DailyRewards.GetDailyRewards", "frames 1");
            Assert.False(Open());
            Assert.Equal("160", Play.Get<Text>("UiCanvasMainMenu/Panel/Panel1/HolderMoneyAndroid/Money").text);
            Assert.Equal(4, PlayerPrefs.GetInt("dailyRewadsLevel"));
            play.Run("quit");
            play.Start(30);
            Assert.False(Open());
            Assert.Equal("160", Play.Get<Text>("UiCanvasMainMenu/Panel/Panel1/HolderMoneyAndroid/Money").text);
        }
    }

    /// <summary>
    /// Hours since the last reward, stored level, expected day: 50 hours turns level 4 back to day
    /// 1, level 6 after 25 hours also gives day 1, while 47 hours keeps level 5 on day 5.
    /// </summary>
    [Theory]
    [InlineData(50, 4, 1)]
    [InlineData(25, 6, 1)]
    [InlineData(47, 5, 5)]
    public void RewardDayStartsAgainAfterDayFiveOrTwoDaysAway(double hours, int level, int day)
    {
        using (Play play = new Play().Prefs(HoursAgo(hours), "dailyRewadsLevel=" + level).Start(30))
        {
            Assert.Equal(day, Today());
        }
    }

    [Fact]
    public void FirstStartStoresTheTimeAndShowsNoReward()
    {
        using (Play play = new Play().Start(30))
        {
            Assert.False(Open());
            Assert.True(PlayerPrefs.HasKey("lastDailyRewards"));
        }
    }

    [Fact]
    public void RewardWaitsWhileAModalMenuIsOpen()
    {
        // 25 hours with no level stored: while Options is open the reward stays hidden even after
        // 30 frames, and two frames after going back it shows on day 1.
        using (Play play = new Play().Prefs(HoursAgo(25)).Start(3))
        {
            play.Run("send UiCanvasMainMenu MenuManager.ShowMenu UiCanvasMainMenu/Options", "frames 30");
            Assert.False(Open());
            play.Run("send UiCanvasMainMenu MenuManager.BackToLastMenu", "frames 2");
            Assert.True(Open());
            Assert.Equal(1, Today());
        }
    }
}
