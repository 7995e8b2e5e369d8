namespace uk.co.brirodex.pocketuniverse.progress
{
    using System.Collections.Generic;
    using uk.co.brirodex.pocketuniverse.game;
    using uk.co.brirodex.pocketuniverse.game.bodies;
    using UnityEngine;

    /// <summary>
    /// Handles what can and can't be accessed inside the game. As content is added the progress controller is checked to see if they are available so they can appear in the game.
    /// </summary>
    public class ProgressController : MonoBehaviour
    {
        private Dictionary<object, IUnlockable> unlockables;

        /// <summary>
        /// The dictionary is filled in the constructor so RegisterUnlockable calls that come before
        /// Initialize still work.
        /// </summary>
        public ProgressController()
        {
            this.unlockables = new Dictionary<object, IUnlockable>();
        }

        /// <summary>
        /// Loads in the progress of the controller. New tools and new bodies become available for the user to play with.
        /// </summary>
        public void Initialize()
        {
            foreach (var kvp in this.unlockables)
            {
                // Only a stored 1 counts as unlocked, so a missing key (default 0) loads as
                // locked.
                kvp.Value.IsLocked = !(PlayerPrefs.GetInt("Progress/" + kvp.Value.PlayerPrefsKey) == 1);
            }
        }

        /// <summary>
        /// Returns true if an upgrade is locked.
        /// </summary>
        public bool IsLocked(object key)
        {
            IUnlockable unlockable;
            this.unlockables.TryGetValue(key, out unlockable);
            // Unknown keys count as locked, which also covers the key None that RegisterUnlockable
            // skips.
            return unlockable == null || unlockable.IsLocked;
        }

        /// <summary>
        /// Locks or unlocks an item.
        /// </summary>
        public void SetLocked(object key, bool locked)
        {
            IUnlockable unlockable;
            this.unlockables.TryGetValue(key, out unlockable);
            if (unlockable != null)
            {
                this.SetLocked(unlockable, locked);
            }
            // The body list is reordered even when the key is unknown and nothing changed.
            Bootstrap.GetInstance().Game.HeadsUpDisplay.BodySelectionView.ReorderBodyList();
        }

        /// <summary>
        /// Locks or unlocks an item.
        /// </summary>
        public void SetLocked(IUnlockable unlockable, bool locked)
        {
            unlockable.IsLocked = locked;
            // Stored as 1 for unlocked and 0 for locked under "Progress/" plus the item's key, the
            // same form Initialize reads.
            PlayerPrefs.SetInt("Progress/" + unlockable.PlayerPrefsKey, locked ? 0 : 1);
        }

        /// <summary>
        /// Unlocks the starting content for a new play through.
        /// </summary>
        public void OnFirstLaunch()
        {
            //Unlock the starting content so the user can work up through the chain. They can learn the game and start placing cool planets.
            this.SetLocked(UnlockableKey.IceMeteor, false);
            this.SetLocked(UnlockableKey.RockMeteor, false);
            this.SetLocked(UnlockableKey.YellowStar, false);
            this.SetLocked(UnlockableKey.RockyPlanet, false);
            this.SetLocked(UnlockableKey.TerraPlanet, false);
            this.SetLocked(UnlockableKey.HeatLaserPower, false);
            this.SetLocked(UnlockableKey.ColdLaserPower, false);
            this.SetLocked(UnlockableKey.AsteroidToolPower, false);
        }

        public void RegisterUnlockable(IUnlockable unlockable)
        {
            // Key is cast to UnlockableKey, so every registered key must be that enum; Add throws
            // if the same key is registered twice.
            if ((UnlockableKey)unlockable.Key == UnlockableKey.None)
            {
                return;
            }
            this.unlockables.Add(unlockable.Key, unlockable);
        }

        public void CheckOnLaunchUnlocks(SimpleBody body)
        {
            var app = Bootstrap.GetInstance();

            int[] counts = Bootstrap.GetInstance().Game.Journal.CountBodies();

            //Check for alien unlock.
            if (counts[0] >= 1 && counts[2] >= 1 && body.Type == SimpleBody.BodyType.Planet)
            {
                if ((app.Game.CameraController.Focus - Vector3.zero).magnitude >= 5000f)
                {
                    BodyTransitions.TransformToAlien(body);
                }
            }

            this.CheckWormHoleUnlock();
        }
        public void CheckWormHoleUnlock()
        {
            foreach (var gameObjectBody in Bootstrap.GetInstance().Game.Bodies)
            {
                if (gameObjectBody.Type == SimpleBody.BodyType.BlackHole)
                {
                    // Any black hole spinning at 5 or more in either direction unlocks wormholes;
                    // the IsLocked check means the notice is posted only once.
                    if (Mathf.Abs(gameObjectBody.SpinSpeed) >= 5f)
                    {
                        var app = Bootstrap.GetInstance();
                        if (app.Progress.IsLocked(UnlockableKey.Wormhole))
                        {
                            app.Progress.SetLocked(UnlockableKey.Wormhole, false);
                            Notifications.Post("Wormhole Unlocked", "Well done! you have unlocked Wormholes.", true);
                        }
                    }
                }
            }
        }

        public void UnlockAll()
        {
            // Each call goes through SetLocked by key, so the body list is reordered once for
            // every unlockable.
            foreach (var kvp in this.unlockables)
            {
                this.SetLocked(kvp.Key, false);
            }
        }

        /// <summary>
        /// Checks to see if the game content is complete. When every listed body is unlocked, all remaining content is unlocked too.
        /// </summary>
        public void IsComplete()
        {
            if (!IsLocked(UnlockableKey.RockMeteor) &&
                !IsLocked(UnlockableKey.IceMeteor) &&
                !IsLocked(UnlockableKey.Moon) &&
                !IsLocked(UnlockableKey.RockyPlanet) &&
                !IsLocked(UnlockableKey.DesertPlanet) &&
                !IsLocked(UnlockableKey.SwampPlanet) &&
                !IsLocked(UnlockableKey.OceanPlanet) &&
                !IsLocked(UnlockableKey.TerraPlanet) &&
                !IsLocked(UnlockableKey.TundraPlanet) &&
                !IsLocked(UnlockableKey.IcePlanet) &&
                !IsLocked(UnlockableKey.LavaPlanet) &&
                !IsLocked(UnlockableKey.AlienPlanet) &&
                !IsLocked(UnlockableKey.GasGiant) &&
                !IsLocked(UnlockableKey.YellowStar) &&
                !IsLocked(UnlockableKey.RedGiant) &&
                !IsLocked(UnlockableKey.BlueGiant) &&
                !IsLocked(UnlockableKey.WhiteDwarf) &&
                !IsLocked(UnlockableKey.BlackHole))
            {
                // When all 18 listed bodies are unlocked, every remaining unlockable is unlocked
                // as well.
                this.UnlockAll();
                Notifications.Post("Congratulations!", "You have unlocked all planets in the game.", true);
            }
        }

        /// <summary>
        /// Called when the reset button is pressed in the settings menu. Returns the controller to the starting point for the user, as if they were brand new to the game.
        /// </summary>
        public void Reset()
        {
            foreach (var kvp in this.unlockables)
            {
                // The named Solar System bodies are left as they are, so whatever unlock state
                // they have stays through a reset.
                if((UnlockableKey)kvp.Key != UnlockableKey.Mercury &&
                    (UnlockableKey)kvp.Key != UnlockableKey.Venus &&
                    (UnlockableKey)kvp.Key != UnlockableKey.Earth &&
                    (UnlockableKey)kvp.Key != UnlockableKey.Mars &&
                    (UnlockableKey)kvp.Key != UnlockableKey.Jupiter &&
                    (UnlockableKey)kvp.Key != UnlockableKey.Saturn &&
                    (UnlockableKey)kvp.Key != UnlockableKey.Uranus &&
                    (UnlockableKey)kvp.Key != UnlockableKey.Neptune &&
                    (UnlockableKey)kvp.Key != UnlockableKey.Pluto &&
                    (UnlockableKey)kvp.Key != UnlockableKey.OurMoon)
                {
                    this.SetLocked(kvp.Key, true);
                }     
            }
            // After everything else is locked, the starting content is unlocked again.
            this.OnFirstLaunch();
        }
    }
}
