/*
 * Drives the journal screen. Populate rebuilds the entry rows from JournalController and fills a
 * universe summary panel with body counts and game statistics. DisplayJournalEntry shows one
 * entry's text, normalised property bars and a camera view of its body. The buttons wired in Awake
 * leave the screen by stepping the state machine back, and the follow and edit buttons then act on
 * ActiveEntry's body. The visualiser camera is switched on for each displayed entry and off when
 * this component is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using uk.co.brirodex.pocketuniverse.game.hud.view;
using uk.co.brirodex.pocketuniverse.input;
using uk.co.brirodex.pocketuniverse.resources;
using uk.co.brirodex.pocketuniverse.statemachine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using uk.co.brirodex.pocketuniverse.game.bodies;

namespace uk.co.brirodex.pocketuniverse.game
{
    public class JournalView : MonoBehaviour
    {
        public Light Light;
        public ScrollRect JournalEntriesScrollRect;

        public Camera BodyVisualizerCamera;

        // Property Bars
        public PropertyBarView temperaturePropertyBar;
        public PropertyBarView massPropertyBar;
        public PropertyBarView seaLevelPropertyBar;
        public PropertyBarView atmosphereLevelPropertyBar;

        // Follow and Close Buttons
        public Button FollowButton;
        public Button EditButton;
        public RawImage BodyVisualizer;
        public Text TitleText;
        public Text DescriptionText;
        public Button CloseJournalButton;

        /// <summary>
        /// Set by DisplayJournalEntry. It is null until an entry has been shown, which is why the
        /// follow and edit handlers check it.
        /// </summary>
        [HideInInspector] public JournalEntry ActiveEntry;

        //Universe Journal Entry Button
        public JournalEntryView UniverseJournalEntry;
        public Text UniverseJournalEntryTitleText;
        public Image UniverseJournalEntryImage;
        public Button UniverseJournalEntryCloseButton;
        public GameObject UniverseJournalEntryDetails;

        public Text UniverseJournalEntryStarCount;
        public Text UniverseJournalEntryGasGiantCount;
        public Text UniverseJournalEntryPlanetCount;
        public Text UniverseJournalEntryMoonCount;
        public Text UniverseJournalEntryMeteorCount;
        public Text UniverseJournalEntryOtherCount;

        public Text UniverseStatTotalCollisionsText;
        public Text UniverseStatLifeInstances;
        public Text UniverseStatExtinctionEvents;

        private void Awake()
        {
            UniverseJournalEntryCloseButton.onClick.AddListener(() =>
            {
                CloseJournal();
            });

            CloseJournalButton.onClick.AddListener(() =>
            {
                CloseJournal();
            });

            // Follow first leaves the journal state and then points the camera at the body. With
            // no entry or no body it only closes the journal.
            FollowButton.onClick.AddListener(() =>
            {
                Bootstrap.GetInstance().StateMachine.TransitionBack();
                if (ActiveEntry != null && ActiveEntry.Body != null)
                {
                    Bootstrap.GetInstance().Game.CameraController.FollowObject(ActiveEntry.Body.GameObject);
                }
            });

            EditButton.onClick.AddListener(() =>
            {
                if (ActiveEntry != null && ActiveEntry.Body != null)
                {
                    // The coroutine is started on Bootstrap, so it does not depend on this view
                    // staying active after the state machine steps back.
                    Bootstrap.GetInstance().StartCoroutine(EditBody(ActiveEntry.Body));
                }
            });
        }

        /// <summary>
        /// Clears the existing rows first, so repeated calls do not duplicate them. One row is then
        /// created for each entry, in list order.
        /// </summary>
        public void Populate()
        {
            Bootstrap bootstrap = Bootstrap.GetInstance();
            JournalController journal = bootstrap.Game.Journal;
            ResourcesContainer resources = bootstrap.Resources;

            JournalEntriesScrollRect.content.transform.DestroyAllChildren();
            foreach (var entry in journal.Entries)
            {
                GameObject newPrefab = GameObject.Instantiate(resources.Prefabs.UIPrefabs.JournalEntry);

                JournalEntryView newView = newPrefab.GetComponent<JournalEntryView>();

                // With worldPositionStays set to false, the prefab keeps its local layout values
                // under the scroll content.
                newPrefab.transform.SetParent(JournalEntriesScrollRect.content, false);
                newView.Initialize(entry);
            }

            // The indices follow CountBodies: 0 stars, 1 gas giants, 2 planets, 3 moons, 4
            // meteors, 5 other.
            int[] count = bootstrap.Game.Journal.CountBodies();
            
            // Listeners are removed before one is added, so repeated Populate calls do not stack
            // them. The Invoke below then opens the universe details as the initial view.
            UniverseJournalEntry.Button.onClick.RemoveAllListeners();
            UniverseJournalEntry.Title.text = bootstrap.Game.ActiveGameModel.Name;
            UniverseJournalEntry.Button.onClick.AddListener(() =>
            {
                UniverseJournalEntryDetails.SetActive(true);
            });
            UniverseJournalEntry.Button.onClick.Invoke();
            
            UniverseJournalEntryTitleText.text = bootstrap.Game.ActiveGameModel.Name;
            UniverseJournalEntryImage.sprite = resources.Sprites.UniverseSprites.Random(bootstrap.Game.ActiveGameModel.Name.Length);
            UniverseJournalEntryStarCount.text = count[0].ToString();
            UniverseJournalEntryGasGiantCount.text = count[1].ToString();
            UniverseJournalEntryPlanetCount.text = count[2].ToString();
            UniverseJournalEntryMoonCount.text = count[3].ToString();
            UniverseJournalEntryMeteorCount.text = count[4].ToString();
            UniverseJournalEntryOtherCount.text = count[5].ToString();

            UniverseStatTotalCollisionsText.text = bootstrap.Game.ActiveGameModel.TotalCollisions.ToString();
            UniverseStatLifeInstances.text = bootstrap.Game.ActiveGameModel.LifeInstances.ToString();
            UniverseStatExtinctionEvents.text = bootstrap.Game.ActiveGameModel.ExtinctionEvents.ToString();
        }

        /// <summary>
        /// Each value is expected as a 0–1 fraction. A negative value hides its bar; any other
        /// value shows the bar clamped to 0–1, so 1.4 fills it fully and 0.3 fills it to 30%.
        /// </summary>
        public void SetPropertyBars(SimpleBody body, float mass, float temperature, float seaLevel,
            float atmosphereLevel)
        {
            // Mass Gauge
            if (mass < 0)
            {
                massPropertyBar.gameObject.SetActive(false);
            }
            else
            {
                massPropertyBar.gameObject.SetActive(true);

                massPropertyBar.SetFillAmount(Mathf.Clamp01(mass));
            }

            // Temperature Gauge

            if (temperature < 0)
            {
                temperaturePropertyBar.gameObject.SetActive(false);
            }
            else
            {
                temperaturePropertyBar.gameObject.SetActive(true);

                temperaturePropertyBar.SetFillAmount(Mathf.Clamp01(temperature));
            }

            // Sea Level Gauge

            if (seaLevel < 0)
            {
                seaLevelPropertyBar.gameObject.SetActive(false);
            }
            else
            {
                seaLevelPropertyBar.gameObject.SetActive(true);
                seaLevelPropertyBar.SetFillAmount(Mathf.Clamp01(seaLevel));
            }

            // Atmosphere Thickness Gauge

            if (atmosphereLevel < 0)
            {
                atmosphereLevelPropertyBar.gameObject.SetActive(false);
            }
            else
            {
                atmosphereLevelPropertyBar.gameObject.SetActive(true);
                atmosphereLevelPropertyBar.SetFillAmount(Mathf.Clamp01(atmosphereLevel));
            }
        }

        /// <summary>
        /// Hides the universe panel, then fills the title, description, bars and visualiser from
        /// the entry. entry.Body must be non-null, because its Type and mass limits are read before
        /// SetupVisualizer's own null check.
        /// </summary>
        public void DisplayJournalEntry(JournalEntry entry)
        {
            ActiveEntry = entry;
            UniverseJournalEntryDetails.SetActive(false);
            // Setup Texts
            TitleText.text = entry.Name;
            DescriptionText.text = entry.Description;
            
            SimpleBody body = entry.Body;
            // Setup Property Bars
            if (body.Type == SimpleBody.BodyType.Star)
            {
                // Mass is scaled between the body's MinMass and MaxMass: with limits 1 and 5, a
                // mass of 3 gives 0.5. Star temperature maps 10000 to 0 and 10000000 to 1, so
                // 5005000 gives 0.5.
                SetPropertyBars(entry.Body, (entry.Mass - body.MinMass) / (body.MaxMass - body.MinMass),
                    (entry.AverageTemperature - 10000f) / 9990000f,
                    entry.SeaLevel, entry.AtmosphereLevel);
            }
            else
            {
                // Non-star temperature maps -500 to 0 and 2500 to 1, so 1000 gives 0.5, and values
                // below -500 hide the bar.
                SetPropertyBars(entry.Body, (entry.Mass - body.MinMass) / (body.MaxMass - body.MinMass),
                    (entry.AverageTemperature + 500f) / 3000f,
                    entry.SeaLevel, entry.AtmosphereLevel);
            }

            // Setup Visualizer
            SetupVisualizer(entry.Body);
        }

        /// <summary>
        /// Places the camera along world -Z from the body, at twice the body's x scale, and aims it
        /// at the body. For example, a body at the origin with scale 3 puts the camera at (0,0,-6).
        /// </summary>
        void SetupVisualizer(SimpleBody body)
        {
            if (body == null)
            {
                return;
            }
            
            BodyVisualizerCamera.gameObject.SetActive(true);
            BodyVisualizerCamera.transform.position =
                body.gameObject.transform.position + Vector3.back * body.gameObject.transform.localScale.x * 2;
            BodyVisualizerCamera.transform.LookAt(body.gameObject.transform);
        }

        void OnDisable()
        {
            // Turning the camera off here stops it rendering the body while the journal is not
            // active.
            BodyVisualizerCamera.gameObject.SetActive(false);
        }

        /// <summary>
        /// Steps back out of the journal, then waits 0.2 s of real time, which Time.timeScale does
        /// not affect. It then sets the editing body before entering EditMode, so the body is
        /// already in place when that state starts.
        /// </summary>
        private IEnumerator EditBody(SimpleBody body)
        {
            Bootstrap.GetInstance().StateMachine.TransitionBack();
            yield return new WaitForSecondsRealtime(0.2f);
            Bootstrap.GetInstance().Game.BodyController.EditingBody = body;
            Bootstrap.GetInstance().StateMachine.TransitionToState(GameState.EditMode);
        }

        /// <summary>
        /// Both close buttons use this; closing means returning the state machine to its previous
        /// state.
        /// </summary>
        public void CloseJournal()
        {
            Bootstrap.GetInstance().StateMachine.TransitionBack();
        }
    }
}
