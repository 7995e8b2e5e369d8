/*
 * Registers the game's ten achievements and decides when some of them fire. Every achievement
 * shares one callback, which posts a notification to the heads-up display with the achievement's
 * name, description and sprite. The TriggerAchievement override drops every trigger while the
 * tutorial object is active. CheckOnLaunchAchievments tests a launched body for the star and Sol
 * achievements. Reset triggers every registered key with complete set to false.
 */
namespace uk.co.brirodex.pocketuniverse.progress
{
    using uk.co.lorririo.components.achievements;
    using uk.co.brirodex.pocketuniverse.game.bodies;
    using UnityEngine;
    using UnityEngine.Events;

    public class AchievementsController : AchievementsManager
    {
        public override void RegisterAchievements()
        {
            // Sprites are read by index 0 to 9 in registration order, so the array needs at least
            // ten entries or registration throws.
            var sprites = Bootstrap.GetInstance().Resources.Sprites.AchievementSprites;
            UnityAction<Achievement> callback = (Achievement a) =>
            {
                Bootstrap.GetInstance().Game.HeadsUpDisplay.HeadsUpDisplayView.NotificationsView.PostAchievement(a.Name, a.Description, true, 5f, a.Sprite);
            };
            this.RegisterAchievement(new Achievement(AchievementKeys.PlaceStar, "Let There Be Light", "You have placed your first star and have created heat and light in an otherwise barren universe.", sprites[0], callback));
            this.RegisterAchievement(new Achievement(AchievementKeys.CrashMeteors, "Humble Beginnings", "The first of many collisions needed to create a vast array of planets.", sprites[1], callback));
            this.RegisterAchievement(new Achievement(AchievementKeys.MoonToGasGiant, "The Great Journey", "From a simple rocky moon you have forged a path for it to become a massive Gas Giant.", sprites[2], callback));
            this.RegisterAchievement(new Achievement(AchievementKeys.LavaAndIce, "A Song Of Fire And Ice", "Two complete opposites combine to create something new.", sprites[3], callback));
            this.RegisterAchievement(new Achievement(AchievementKeys.DevelopLife, "Life Begins ", "The perfect conditions for life have been met and life has started thriving on a planet.", sprites[4], callback));
            this.RegisterAchievement(new Achievement(AchievementKeys.KillLifeViaMeteor, "Deep Impact", "Life can survive a lot of things, but a direct impact from a meteor of this size is not one of them.", sprites[5], callback));
            this.RegisterAchievement(new Achievement(AchievementKeys.KillLifeViaCold, "The Big Freeze", "Not all life is meant to last. Due to the lack of heat you have eradicated all life on a planet!", sprites[6], callback));
            this.RegisterAchievement(new Achievement(AchievementKeys.KillLifeViaHeat, "Feel the Burn", "Just like Icarus, the life on this planet flew too close to the sun.", sprites[7], callback));
            this.RegisterAchievement(new Achievement(AchievementKeys.MoveFarAway, "A Galaxy Far Far Away", "The center isn't for everyone, some like to go their own way.", sprites[8], callback));
            this.RegisterAchievement(new Achievement(AchievementKeys.CreateSol, "There's No Place Like Home", "One star, four gas giants and four planets. Its just like home sweet home.", sprites[9], callback));
        }

        public override void TriggerAchievement(object key, bool complete = true)
        {
            // While the tutorial object is active, the trigger returns early, so an achievement
            // reached during the tutorial is not passed to the base class.
            if (Bootstrap.GetInstance().Tutorial.gameObject.activeSelf)
            {
                return;
            }

            base.TriggerAchievement(key, complete);
        }

        public void CheckOnLaunchAchievments(SimpleBody body)
        {
            // The Sol check needs exactly 9 bodies; counts[0], [1] and [2] are taken as stars,
            // gas giants and planets, so 1 + 4 + 4 = 9.
            if (Bootstrap.GetInstance().Game.Bodies.Count == 9)
            {
                int[] counts = Bootstrap.GetInstance().Game.Journal.CountBodies();
                if (counts[0] == 1 && counts[1] == 4 && counts[2] == 4)
                {
                    TriggerAchievement(AchievementKeys.CreateSol);
                }
            }

            // The star check is separate from the Sol check above, so a ninth body that is a star
            // can fire both achievements.
            if (body.Type == SimpleBody.BodyType.Star)
            {
                TriggerAchievement(AchievementKeys.PlaceStar);
            }
        }

        public void Reset()
        {
            // Each call goes through the override above, so nothing is reset while the tutorial
            // object is active.
            foreach (var kvp in this.achievements)
            {
                this.TriggerAchievement(kvp.Key, false); 
            }
        }
    }
}
