/*
 * Checks the player's progress across restarts: the daily reward week kept in PlayerPrefs,
 * unlocking bodies and the body picker's order, the settings panel's accept, cancel and reset
 * paths, achievements with their notifications, the notification queue's timing, and the journal.
 * Each test gets a scene from Scene.Start, Scene.Later or Scene.Play, drives it by invoking
 * buttons' onClick and stepping frames with Engine.Step, and tests persistence with Scene.Restart.
 * Scene.Restart returns a new Bootstrap, so every test reassigns b and reads later state from the
 * new one. Small helpers read picker rows, shown notifications and journal entries off the live
 * view hierarchy.
 */
using System;
using System.Collections.Generic;
using uk.co.brirodex.pocketuniverse;
using uk.co.brirodex.pocketuniverse.game;
using uk.co.brirodex.pocketuniverse.game.bodies;
using uk.co.brirodex.pocketuniverse.game.hud.view;
using uk.co.brirodex.pocketuniverse.panels.view;
using uk.co.brirodex.pocketuniverse.progress;
using uk.co.brirodex.pocketuniverse.resources.prefabs.bodies;
using uk.co.brirodex.pocketuniverse.statemachine;
using uk.co.lorririo.components;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ProgressTests
    {
        // Puts a body of the named prefab into the universe the way a star's launch puts its planets in.
        private static SimpleBody Launch(Bootstrap b, string prefab, Vector3 position)
        {
            // Array.Find returns null when no prefab has the given name, so a wrong name fails
            // with a null reference at GenerateImmediately rather than at an assertion.
            return Scene.Launch(Array.Find(b.Resources.Prefabs.BodyPrefabs.FullList, p => p.Name == prefab).GenerateImmediately(), position);
        }

        /// <summary>
        /// Opens the journal from the heads-up display, then returns the entry views in hierarchy
        /// order; the journal tests expect that order to match the order the bodies were launched.
        /// </summary>
        private static JournalEntryView[] OpenJournal(Bootstrap b)
        {
            b.Game.HeadsUpDisplay.HeadsUpDisplayView.OpenJournal();
            // The two steps let the open take effect before the entries are read, the same wait
            // these tests use after other UI clicks.
            Engine.Step(2);
            return b.Game.HeadsUpDisplay.JournalView.JournalEntriesScrollRect.content.GetComponentsInChildren<JournalEntryView>();
        }

        // The picker's rows, top to bottom: each body's name and whether it shows as locked.
        private static List<string> PickerRows(Bootstrap b)
        {
            List<string> rows = new List<string>();
            // Enumerating a Transform visits its direct children in sibling order, so the list
            // runs from the top row of the picker to the bottom.
            foreach (Transform row in b.Game.HeadsUpDisplay.BodySelectionView.BodySelectionScroller.ScrollRect.content)
            {
                BodyOptionView option = row.GetComponent<BodyOptionView>();
                // Rows whose option has no prefab are left out, so the extra rows without a body
                // never appear in the result.
                if (option.Prefab != null)
                    rows.Add(option.Prefab.Name + (option.LockedOverlay.gameObject.activeSelf ? " locked" : ""));
            }
            return rows;
        }

        // The given rows in the order the list holds them.
        private static List<string> InOrder(List<string> list, params string[] rows)
        {
            // FindAll keeps the list's own order and drops rows not asked for, so the result shows
            // the relative order of just the named rows: a list [A, Moon, B, Rocky Planet]
            // filtered by "Rocky Planet", "Moon" gives [Moon, Rocky Planet]. Rows that repeat in
            // the list are kept each time.
            return list.FindAll(row => Array.IndexOf(rows, row) >= 0);
        }

        private static List<string> Names(List<SimpleBodyPrefab> prefabs)
        {
            return prefabs.ConvertAll(p => p.Name);
        }

        // The text of the notifications now on screen.
        private static List<string> Shown(Bootstrap b)
        {
            List<string> shown = new List<string>();
            // Achievement notifications are read by their title, every other notification by its
            // message text.
            foreach (NotificationView view in b.Game.HeadsUpDisplay.HeadsUpDisplayView.NotificationsView.GetComponentsInChildren<NotificationView>())
                shown.Add(view is AchievementView ? ((AchievementView)view).TitleText.text : view.MessageText.text);
            return shown;
        }

        // Daily reward

        private static void DayPasses()
        {
            // Moving the stored last play date back by one makes the next start count as a later
            // day, without changing the clock.
            PlayerPrefs.SetInt("DailyRewards/LastPlayDate", PlayerPrefs.GetInt("DailyRewards/LastPlayDate") - 1);
        }

        // Whether a reward's picture is on the main menu's notice.
        private static bool Shows(Bootstrap b, DailyRewards reward)
        {
            // Compares the textures by reference, so a reward shows only when its own Image object
            // is on the notice.
            return b.MainMenu.MainMenuView.DailyUnlockImage.texture == reward.Image;
        }

        [Fact]
        public void DailyRewardGivesTheFirstGiftAtOnceAndTheNextOnTheNextDay()
        {
            // The start's week: a body a day, each locked until its day.
            Bootstrap b = Scene.Start();
            // The reward week and the lock state are read from the same Bootstrap, and the first
            // start already holds day one's gift.
            DailyRewards[] week = b.Rewards.rewards;
            Assert.Equal(7, week.Length);
            // Every reward's key must match the unlockable key of some body prefab.
            Assert.All(week, r => Assert.Contains(b.Resources.Prefabs.BodyPrefabs.FullList, p => p.UnlockableKey == r.Key));
            Assert.False(b.Progress.IsLocked(week[0].Key));
            // The range week[1..] takes every reward after the first, all of which stay locked on
            // the first day.
            Assert.All(week[1..], r => Assert.True(b.Progress.IsLocked(r.Key)));
            Assert.True(Shows(b, week[0]));
            // Scene.Until returns whether the condition came true, here the main menu having moved
            // to its resting height.
            Assert.True(Scene.Until(() => b.MainMenu.MainMenuView.GetComponent<RectTransform>().anchoredPosition.y == 400f));

            DayPasses();
            // After one day has passed, the restart hands out exactly one more gift, the second,
            // and shows it on the notice.
            b = Scene.Restart();
            Assert.False(b.Progress.IsLocked(b.Rewards.rewards[1].Key));
            Assert.True(b.Progress.IsLocked(b.Rewards.rewards[2].Key));
            Assert.True(Shows(b, b.Rewards.rewards[1]));
        }

        [Fact]
        public void DailyRewardGivesNothingMoreTheSameDayOrOnceTheWeekIsDone()
        {
            // Scene.Later gives a start after the first on the same day: the second gift stays
            // locked and no reward is on the notice.
            Bootstrap b = Scene.Later();
            Assert.True(b.Progress.IsLocked(b.Rewards.rewards[1].Key));
            Assert.DoesNotContain(b.Rewards.rewards, r => Shows(b, r));

            // The week's last day, then the day after it.
            PlayerPrefs.SetInt("DailyRewards/CurrentPlays", 5);
            DayPasses();
            b = Scene.Restart();
            Assert.False(b.Progress.IsLocked(b.Rewards.rewards[6].Key));
            DayPasses();
            b = Scene.Restart();
            Assert.Equal(7, PlayerPrefs.GetInt("DailyRewards/CurrentPlays"));
            Assert.DoesNotContain(b.Rewards.rewards, r => Shows(b, r));
        }

        // Unlocking

        [Fact]
        public void UnlocksSurviveARestartShowInThePickerAndAResetFromTheSettingsLocksThemAgain()
        {
            Bootstrap b = Scene.Start();
            Assert.True(b.Progress.IsLocked(UnlockableKey.Moon));
            Assert.False(b.Progress.IsLocked(UnlockableKey.RockyPlanet));
            // While the Moon is locked, the ordered prefab list puts Rocky Planet before it.
            Assert.Equal(new[] { "Rocky Planet", "Moon" }, InOrder(Names(b.Resources.Prefabs.BodyPrefabs.OrderedList), "Rocky Planet", "Moon"));
            // The picker is filled by the PopulateBodies coroutine, started on the Bootstrap and
            // given two steps to run.
            b.StartCoroutine(b.Game.HeadsUpDisplay.BodySelectionView.PopulateBodies());
            Engine.Step(2);
            Assert.Equal(new[] { "Rocky Planet", "Moon locked" }, InOrder(PickerRows(b), "Rocky Planet", "Moon locked"));

            b.Progress.SetLocked(UnlockableKey.Moon, false);
            // No frame step comes between SetLocked and the check, so the picker is reordered
            // during the SetLocked call itself, moving the unlocked Moon ahead of Rocky Planet.
            Assert.Equal(new[] { "Moon", "Rocky Planet" }, InOrder(PickerRows(b), "Rocky Planet", "Moon"));

            b = Scene.Restart();
            Assert.False(b.Progress.IsLocked(UnlockableKey.Moon));
            // After a restart the ordered prefab list itself keeps the Moon first, so the unlock
            // was stored.
            Assert.Equal(new[] { "Moon", "Rocky Planet" }, InOrder(Names(b.Resources.Prefabs.BodyPrefabs.OrderedList), "Rocky Planet", "Moon"));

            b.MainMenu.MainMenuView.SettingsButton.onClick.Invoke();
            Engine.Step(2);
            b.Panels.SettingsMenuView.ResetProgressButton.onClick.Invoke();
            // Reset progress asks for confirmation first; the locks change only once the dialog's
            // confirm button is pressed.
            b.Panels.DialogBoxView.ConfirmButton.onClick.Invoke();
            Assert.True(b.Progress.IsLocked(UnlockableKey.Moon));
            // A reset relocks the Moon but leaves Rocky Planet open, and the restart after it
            // shows the reset was stored.
            Assert.False(b.Progress.IsLocked(UnlockableKey.RockyPlanet));
            b = Scene.Restart();
            Assert.True(b.Progress.IsLocked(UnlockableKey.Moon));
        }

        [Fact]
        public void AnUnlockReordersThePickerWithBothExtraBodyRowsInIt()
        {
            // At Christmas the picker ends with two rows without a body (Christmas and the solar
            // system); reordering used to drop one of them into the other's slot and throw.
            Bootstrap b = Scene.Start();
            // Setting IsChristmas before the picker is filled makes it add the two extra rows
            // counted below.
            b.Game.HeadsUpDisplay.BodySelectionView.IsChristmas = true;
            b.StartCoroutine(b.Game.HeadsUpDisplay.BodySelectionView.PopulateBodies());
            Engine.Step(2);
            Transform content = b.Game.HeadsUpDisplay.BodySelectionView.BodySelectionScroller.ScrollRect.content;
            // One row per body prefab plus the two extra rows.
            int rows = b.Resources.Prefabs.BodyPrefabs.FullList.Length + 2;
            Assert.Equal(rows, content.childCount);

            b.Progress.SetLocked(UnlockableKey.Moon, false);
            Assert.Equal(new[] { "Moon", "Rocky Planet" }, InOrder(PickerRows(b), "Rocky Planet", "Moon"));
            Assert.Equal(rows, content.childCount);
            // After the reorder the row count is unchanged and the extra bodies row is still the
            // last child.
            Assert.Same(b.Game.HeadsUpDisplay.BodySelectionView.ExtraBodiesView.BodyOptionView.transform, content.GetChild(rows - 1));
        }

        [Fact]
        public void APlanetLaunchedFarFromTheCentreBesideAStarTurnsAlienAndUnlocksAlienPlanets()
        {
            Bootstrap b = Scene.Play();
            Launch(b, "Yellow Star", Vector3.zero);
            SimpleBody near = Launch(b, "Rocky Planet", new Vector3(300f, 0, 0));
            // A planet launched 300 units from the star stays rocky and leaves the alien planet
            // locked.
            Assert.Equal(SimpleBody.BodySubType.Rocky, near.SubType);
            Assert.True(b.Progress.IsLocked(UnlockableKey.AlienPlanet));

            // The camera is panned to the far launch point before the second planet is launched
            // there.
            b.Game.CameraController.Pan(new Vector3(6000f, 0f, 0f));
            SimpleBody far = Launch(b, "Rocky Planet", new Vector3(6000f, 0, 0));
            Assert.Equal(SimpleBody.BodySubType.Alien, far.SubType);
            Assert.False(b.Progress.IsLocked(UnlockableKey.AlienPlanet));
        }

        // Settings

        [Fact]
        public void SettingsAcceptStoresAndAppliesEachValueAndARestartKeepsThem()
        {
            Bootstrap b = Scene.Start();
            b.MainMenu.MainMenuView.SettingsButton.onClick.Invoke();
            Engine.Step(2);
            SettingsMenuView v = b.Panels.SettingsMenuView;
            v.MusicVolumeSlider.value = 0.3f;
            v.SoundFXVolumeSlider.value = 0.6f;
            v.SensitivitySlider.value = 0.5f;
            // The high graphics button sets the group's value to 1, which shows below as quality
            // level 1.
            v.GraphicsHighButton.onClick.Invoke();
            v.VibrationEnabledSwitch.Toggle();
            v.GridEnabledSwitch.Toggle();
            v.TrailsEnabledSwitch.Toggle();
            v.HeatEnabledSwitch.Toggle();
            v.LabelsEnabledSwitch.Toggle();
            v.PlanetSizeSlider.value = 4f;
            // Accepting returns to the main menu state that opened the panel.
            v.AcceptButton.onClick.Invoke();
            Engine.Step(2);
            Assert.Equal(GameState.MainMenu, Scene.State(b));

            b = Scene.Restart();
            v = b.Panels.SettingsMenuView;
            // The restart rebuilds the panel, so these values are read back from storage rather
            // than left over from the first scene.
            Assert.Equal(new[] { 0.3f, 0.6f, 0.5f, 4f }, new[] { v.MusicVolumeSlider.value, v.SoundFXVolumeSlider.value, v.SensitivitySlider.value, v.PlanetSizeSlider.value });
            Assert.Equal(1, v.GraphicsButtonGroup.Value);
            // Each switch turned from its default: vibration on, the others off.
            Assert.True(v.VibrationEnabledSwitch.IsOn);
            Assert.All(new[] { v.GridEnabledSwitch, v.TrailsEnabledSwitch, v.HeatEnabledSwitch, v.LabelsEnabledSwitch }, s => Assert.False(s.IsOn));
            // The stored values are also applied to the game after the restart, not just shown on
            // the controls.
            Assert.Equal(0.3f, AudioManager.GetInstance().MusicVolume);
            Assert.Equal(0.6f, AudioManager.GetInstance().SoundFXVolume);
            Assert.Equal(0.5f, b.Settings.Sensitivity);
            Assert.Equal(1, QualitySettings.GetQualityLevel());
            // At this graphics level the active planet shader is the PlanetShader material.
            Assert.Same(b.Resources.Materials.PlanetShader, b.Resources.Materials.ActivePlanetShader);
            Assert.True(b.Settings.VibrationEnabled);
            // Turning the grid off hides the grid object itself.
            Assert.False(b.Game.Grid.gameObject.activeSelf);
            Assert.False(b.Settings.TrailsEnabled);
            Assert.False(b.Settings.TemperatureEnabled);
            Assert.False(b.Settings.LabelsEnabled);
            Assert.Equal(4f, b.Settings.PlanetSize);
        }

        [Fact]
        public void SettingsCancelPutsBackTheStoredValues()
        {
            Bootstrap b = Scene.Start();
            b.MainMenu.MainMenuView.SettingsButton.onClick.Invoke();
            Engine.Step(2);
            SettingsMenuView v = b.Panels.SettingsMenuView;
            v.MusicVolumeSlider.value = 0.3f;
            v.GridEnabledSwitch.Toggle();
            // The switch takes effect on the live settings at once, before any accept, which is
            // why cancel has something to put back.
            Assert.False(b.Settings.GridEnabled);
            v.CancelButton.onClick.Invoke();
            Engine.Step(2);

            Assert.Equal(GameState.MainMenu, Scene.State(b));
            // The music volume and grid return to their defaults of 1 and on, both on the controls
            // and in the game.
            Assert.Equal(1f, v.MusicVolumeSlider.value);
            Assert.Equal(1f, AudioManager.GetInstance().MusicVolume);
            Assert.True(v.GridEnabledSwitch.IsOn);
            Assert.True(b.Settings.GridEnabled);
        }

        [Fact]
        public void SettingsFromThePauseMenuReachTheBodiesInTheUniverse()
        {
            Bootstrap b = Scene.Play();
            SimpleBody rocky = Launch(b, "Rocky Planet", new Vector3(-200, 0, 0));
            float size = rocky.transform.localScale.x;
            // The settings panel is opened from the pause menu here, so accepting must come back
            // to the pause menu rather than the main menu.
            b.StateMachine.TransitionToState(GameState.PauseMenu);
            b.Panels.PauseMenuView.SettingsButton.onClick.Invoke();
            Engine.Step(2);
            SettingsMenuView v = b.Panels.SettingsMenuView;
            v.TrailsEnabledSwitch.Toggle();
            v.LabelsEnabledSwitch.Toggle();
            v.PlanetSizeSlider.value = 10f;
            v.AcceptButton.onClick.Invoke();
            Engine.Step(2);

            Assert.Equal(GameState.PauseMenu, Scene.State(b));
            // The trail and name label of a body already in the universe follow the new settings
            // without a new launch.
            Assert.False(rocky.GetComponentInChildren<TrailRenderer>().enabled);
            Assert.False(rocky.GetComponent<BodyNameOverlay>().Name.gameObject.activeSelf);
            // A planet size of 10 more than doubles the body's scale.
            Assert.True(rocky.transform.localScale.x > size * 2);
        }

        // Achievements

        [Fact]
        public void MovingFarAwayCompletesItsAchievementOnceNotifiesAndTheMenuListsIt()
        {
            Bootstrap b = Scene.Start();
            // Panning 6000 units away alone completes the achievement; three steps let its
            // notification appear.
            b.Game.CameraController.Pan(new Vector3(6000f, 0f, 0f));
            Engine.Step(3);
            Assert.Equal(new[] { "A Galaxy Far Far Away" }, Shown(b));
            Assert.Same(b.Resources.Sprites.AchievementSprites[8], b.Game.HeadsUpDisplay.HeadsUpDisplayView.NotificationsView.GetComponentInChildren<AchievementView>().Icon.sprite);
            // Only one notification is queued, so the achievement fires once.
            Assert.Single(b.Game.HeadsUpDisplay.HeadsUpDisplayView.NotificationsView.queue);

            b = Scene.Restart();
            b.MainMenu.MainMenuView.AchievementsButton.onClick.Invoke();
            Engine.Step(2);
            AchievementListItemView[] rows = b.Panels.AchievementsListView.ScrollRect.content.GetComponentsInChildren<AchievementListItemView>();
            // The list holds one row per achievement, indexed by its AchievementKeys value.
            Assert.Equal(10, rows.Length);
            AchievementListItemView far = rows[(int)AchievementKeys.MoveFarAway];
            Assert.Equal("A Galaxy Far Far Away", far.Title.text);
            Assert.True(far.CheckMark.activeSelf);
            // An achievement not yet reached shows a placeholder title and its row cannot be
            // pressed.
            Assert.Equal("??????????", rows[(int)AchievementKeys.PlaceStar].Title.text);
            Assert.False(rows[(int)AchievementKeys.PlaceStar].Button.interactable);

            // Pressing a completed row fills the details view with that achievement's text.
            far.Button.onClick.Invoke();
            Assert.Equal("The center isn't for everyone, some like to go their own way.", b.Panels.AchievementsDetailsView.DetailsText.text);
        }

        [Fact]
        public void LaunchingAStarAndThenASolarSystemLikeOursCompletesTheirAchievements()
        {
            Bootstrap b = Scene.Play();
            Launch(b, "Yellow Star", Vector3.zero);
            Assert.True(b.Achievements.List[(int)AchievementKeys.PlaceStar].IsComplete);
            Assert.False(b.Achievements.List[(int)AchievementKeys.CreateSol].IsComplete);

            // Launches i = 1 to 4 are gas giants and 5 to 8 rocky planets, at x = 1000 to 8000,
            // which together with the star complete CreateSol.
            for (int i = 1; i <= 8; i++)
                Launch(b, i <= 4 ? "Gas Giant" : "Rocky Planet", new Vector3(i * 1000f, 0, 0));
            Assert.True(b.Achievements.List[(int)AchievementKeys.CreateSol].IsComplete);
            Engine.Step(2);
            // Only the first notification is on screen; the second waits in the queue at index 1,
            // so the shown one stays at index 0 while it is up.
            Assert.Equal(new[] { "Let There Be Light" }, Shown(b));
            Assert.Equal("There's No Place Like Home", b.Game.HeadsUpDisplay.HeadsUpDisplayView.NotificationsView.queue[1].Title);
        }

        [Fact]
        public void AchievementsAreNotTriggeredDuringTheTutorial()
        {
            Bootstrap b = Scene.Start();
            // While the tutorial's object is active, triggering an achievement neither completes
            // it nor queues a notification.
            b.Tutorial.gameObject.SetActive(true);
            b.Achievements.TriggerAchievement(AchievementKeys.PlaceStar);
            Assert.False(b.Achievements.List[(int)AchievementKeys.PlaceStar].IsComplete);
            Assert.Empty(b.Game.HeadsUpDisplay.HeadsUpDisplayView.NotificationsView.queue);
        }

        [Fact]
        public void CompleteAllIsSilentAndAResetFromTheSettingsClearsEveryAchievement()
        {
            Bootstrap b = Scene.Start();
            // UnlockAll completes every achievement without queuing any notification, and the
            // restart shows the result was stored.
            b.Achievements.UnlockAll();
            Assert.True(b.Achievements.List.TrueForAll(a => a.IsComplete));
            Assert.Empty(b.Game.HeadsUpDisplay.HeadsUpDisplayView.NotificationsView.queue);

            b = Scene.Restart();
            Assert.True(b.Achievements.List.TrueForAll(a => a.IsComplete));
            b.MainMenu.MainMenuView.SettingsButton.onClick.Invoke();
            Engine.Step(2);
            b.Panels.SettingsMenuView.ResetProgressButton.onClick.Invoke();
            b.Panels.DialogBoxView.ConfirmButton.onClick.Invoke();
            // The same settings reset that relocks bodies also clears every achievement, and the
            // next restart keeps them cleared.
            Assert.True(b.Achievements.List.TrueForAll(a => !a.IsComplete));
            b = Scene.Restart();
            Assert.True(b.Achievements.List.TrueForAll(a => !a.IsComplete));
        }

        // Notifications

        [Fact]
        public void NotificationsShowOneAtATimeEachForItsDuration()
        {
            Bootstrap b = Scene.Start();
            // Both notifications are posted in one frame, yet only the first shows until it ends.
            Notifications.Post("First", 1f);
            Notifications.Post("Second", 3f);
            Assert.Equal(new[] { "First" }, Shown(b));

            // Each notification stays about one second longer than its duration: the first, posted
            // for 1 s, is still up at 1.9 s and replaced by 2.1 s; the second then lasts until
            // between 5.9 s and 6.1 s.
            Seconds(1.9f);
            Assert.Equal(new[] { "First" }, Shown(b));
            Seconds(0.2f);
            Assert.Equal(new[] { "Second" }, Shown(b));
            Seconds(3.8f);
            Assert.Equal(new[] { "Second" }, Shown(b));
            Seconds(0.2f);
            Assert.Empty(Shown(b));
            // Once the last notification ends, the queue is empty as well as the screen.
            Assert.Empty(b.Game.HeadsUpDisplay.HeadsUpDisplayView.NotificationsView.queue);
        }

        // Journal

        [Fact]
        public void TheJournalListsEachBodyWithTheUniverseCountsAndFollowAndEditGoToTheBody()
        {
            Bootstrap b = Scene.Play();
            SimpleBody moon = Launch(b, "Moon", new Vector3(200, 0, 0));
            SimpleBody rocky = Launch(b, "Rocky Planet", new Vector3(-200, 0, 0));
            JournalEntryView[] rows = OpenJournal(b);
            JournalView view = b.Game.HeadsUpDisplay.JournalView;
            Assert.Equal(GameState.Journal, Scene.State(b));
            // The rows come in launch order, titled by each body's name.
            Assert.Equal(new[] { moon.Name, rocky.Name }, Array.ConvertAll(rows, r => r.Title.text));
            Assert.StartsWith("The Moon " + moon.Name + " is made up of large amounts of space rock", rows[0].Entry.Description);
            Assert.Equal("Test", view.UniverseJournalEntryTitleText.text);
            // The universe counts read stars, gas giants, planets, moons, meteors and others; one
            // rocky planet and one moon give 0, 0, 1, 1, 0, 0.
            Assert.Equal(new[] { "0", "0", "1", "1", "0", "0" }, new[] { view.UniverseJournalEntryStarCount.text, view.UniverseJournalEntryGasGiantCount.text,
                view.UniverseJournalEntryPlanetCount.text, view.UniverseJournalEntryMoonCount.text, view.UniverseJournalEntryMeteorCount.text, view.UniverseJournalEntryOtherCount.text });

            // Pressing a row shows that entry's title and description in the details part of the
            // view.
            rows[1].Button.onClick.Invoke();
            Assert.Equal(rocky.Name, view.TitleText.text);
            Assert.Equal(rows[1].Entry.Description, view.DescriptionText.text);
            view.FollowButton.onClick.Invoke();
            Engine.Step(2);
            // Follow closes the journal back to play and sets the camera to follow the chosen
            // body.
            Assert.Equal(GameState.Play, Scene.State(b));
            Assert.Same(rocky.gameObject, b.Game.CameraController.FollowedObject);

            rows = OpenJournal(b);
            // Opening the journal again rebuilds the rows without doubling the entries.
            Assert.Equal(2, rows.Length);
            Assert.Equal(2, b.Game.Journal.Entries.Count);
            rows[0].Button.onClick.Invoke();
            view.EditButton.onClick.Invoke();
            // Edit goes to edit mode only after some frames, so the test waits for it and then
            // checks the body being edited.
            Assert.True(Scene.Until(() => Scene.State(b) == GameState.EditMode));
            Assert.Same(moon, b.Game.BodyController.EditingBody);
        }

        [Fact]
        public void AJournalEntryDescribesTheBodysSubtypeTemperatureAndLife()
        {
            Bootstrap b = Scene.Play();
            SimpleBody rocky = Launch(b, "Rocky Planet", new Vector3(-200, 0, 0));
            // A temperature of 600 gives the hot atmosphere sentence and AddLife the life
            // paragraph.
            rocky.Temperature = 600f;
            BodyTransitions.AddLife(rocky);
            // The description is read only after the journal has been opened.
            OpenJournal(b);

            string description = b.Game.Journal.Entries[0].Description;
            Assert.Contains(rocky.Name + " is rocky, barren and devoid of any sign of life", description);
            Assert.Contains("Due to the hot temperature the atmosphere is thick and cloudy. ", description);
            Assert.EndsWith("\n\n" + rocky.Name + " is lucky enough to be in an orbit with the perfect heat range of its star, such that it has developed simple single cell life. ", description);
            // The single body with life counts as one life instance in the universe stats.
            Assert.Equal("1", b.Game.HeadsUpDisplay.JournalView.UniverseStatLifeInstances.text);
        }

        [Fact]
        public void TheJournalDropsDestroyedBodiesAndHidesLabelsAndTrailsOnlyWhileOpen()
        {
            Bootstrap b = Scene.Play();
            SimpleBody moon = Launch(b, "Moon", new Vector3(200, 0, 0));
            SimpleBody rocky = Launch(b, "Rocky Planet", new Vector3(-200, 0, 0));
            b.Settings.LabelsEnabled = true;
            b.Settings.TrailsEnabled = true;
            // Opening the journal turns labels and trails off in the settings, and closing it
            // turns them back on.
            OpenJournal(b);
            Assert.False(b.Settings.LabelsEnabled);
            Assert.False(b.Settings.TrailsEnabled);
            b.Game.HeadsUpDisplay.JournalView.CloseJournalButton.onClick.Invoke();
            Engine.Step(2);
            Assert.True(b.Settings.LabelsEnabled);
            Assert.True(b.Settings.TrailsEnabled);

            moon.DestructionHandler.TriggerDestruction(null);
            // A destroyed Unity object compares equal to null, so this waits until the moon's
            // object has gone.
            Assert.True(Scene.Until(() => moon == null));
            JournalEntryView[] rows = OpenJournal(b);
            // The reopened journal lists only the remaining body and the moon count falls to 0.
            Assert.Equal(new[] { rocky.Name }, Array.ConvertAll(rows, r => r.Title.text));
            Assert.Equal("0", b.Game.HeadsUpDisplay.JournalView.UniverseJournalEntryMoonCount.text);
        }

        /// <summary>
        /// Converts seconds to frame steps at 60 steps a second, so 1.9 s becomes 114 steps.
        /// </summary>
        private static void Seconds(float seconds)
        {
            Engine.Step(Mathf.RoundToInt(seconds * 60f));
        }
    }
}
