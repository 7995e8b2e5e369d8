/*
 * Watches presses on three planet buttons (Earth 0, Moon 1, Jupiter 2) and runs an action when the
 * presses spell one of four fixed sequences. Each press is fed to every Cheat in list order, and
 * each Cheat tracks its own progress, so several can be part-way through at once. When one
 * completes, all progress is cleared, so a single press never counts towards two cheats.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace uk.co.brirodex.pocketuniverse.mainmenu.view
{
    /**
     * This class controls a simple button sequence cheat.
     */
    public class CheatButtonsView : MonoBehaviour
    {
        public Button EarthButton;
        public Button MoonButton;
        public Button JupiterButton;
        
        public List<Cheat> cheats;
        
        void Awake()
        {
            EarthButton.onClick.AddListener(() =>
                {
                    OnButtonPress(0);
                });
            MoonButton.onClick.AddListener(() =>
                {
                    OnButtonPress(1);
                });
            JupiterButton.onClick.AddListener(() =>
                {
                    OnButtonPress(2);
                });
            
            cheats = new List<Cheat>();
            
            // Jupiter, Moon, Jupiter, Earth, Earth: rebuilds the main menu planets with new random
            // looks.
            cheats.Add(new Cheat(new int[]{2,1,2,0,0}, () =>
                {
                    Bootstrap.GetInstance().MainMenu.SceneGenerator.Regenerate();
                }));
            
            // This cheat and the two after it run their action only on the dialog's yes, then show
            // an okay dialog to confirm it.
            cheats.Add(new Cheat(new int[]{1,0,0,2,2,1}, () =>
                {
                    Bootstrap.GetInstance().Panels.DialogBoxView.ShowYesNoDialog(() =>
                    {
                            Bootstrap.GetInstance().Achievements.UnlockAll();
                            Bootstrap.GetInstance().Panels.DialogBoxView.ShowOkayDialog(null, "Cheat Activated", "You have activated the cheat to complete all achievements.");
                    }, "Cheat Activated", "Are you sure you want to complete all achievements?");
                }));
            
            cheats.Add(new Cheat(new int[]{0,2,1,2,2,0}, () =>
                {
                    Bootstrap.GetInstance().Panels.DialogBoxView.ShowYesNoDialog(() =>
                    {
                        Bootstrap.GetInstance().Progress.UnlockAll();
                        Bootstrap.GetInstance().Panels.DialogBoxView.ShowOkayDialog(null, "Cheat Activated", "You have activated the cheat to unlock all planets.");
                    }, "Cheat Activated", "Are you sure you want to unlock all planets?");
                }));
            
            cheats.Add(new Cheat(new int[]{0,0,0,0,1,1,1,1,2,2,2,2,2,1,0}, () =>
                {
                    Bootstrap.GetInstance().Panels.DialogBoxView.ShowYesNoDialog(() =>
                    {
                        PlayerPrefs.DeleteAll();
                        Bootstrap.GetInstance().Panels.DialogBoxView.ShowOkayDialog(null, "Cheat Activated", "You have activated the cheat to delete all player preferences.");
                    }, "Cheat Activated", "Are you sure you want to delete all player preferences?");
                }));
        }
        
        private void OnButtonPress(int i)
        {
            foreach (var c in cheats)
            {
                // The break stops later cheats from seeing the completing press, which does no
                // harm because ResetCheats clears them all anyway.
                if(c.UpdateSequence(i))
                {
                    ResetCheats();
                    break;
                }
            }
        }
        
        private void ResetCheats()
        {
            for (int i = 0; i < cheats.Count; i++)
            {
                cheats[i].Reset();
            }
        }
    }
    
    /// <summary>
    /// Tracks one button sequence. Presses are appended, and a wrong press clears all progress,
    /// including that press, so it cannot start a fresh attempt. For {2,1,2,0,0}, the presses
    /// 2,1,2,2 clear everything, and the next 2 starts over.
    /// </summary>
    public class Cheat
    {
        private UnityAction onActivate;
        private int[] sequence;
        private List<int> currentSequence;
        
        public Cheat(int[] sequence, UnityAction onActivate)
        {
            this.sequence = sequence;
            this.onActivate = onActivate;
            currentSequence = new List<int>();
        }
        
        public void Reset()
        {
            currentSequence.Clear();
        }
        
        public bool UpdateSequence(int i)
        {
            currentSequence.Add(i);
            if (IsCorrectSoFar())
            {
                // Completion is checked only while every press so far matches, so the action fires
                // on the press that fills the sequence exactly.
                if (currentSequence.Count == sequence.Length)
                {
                    ActivateCheat();
                    return true;
                }
            }
            else
            {
                Reset();
            }
            return false;
        }
        
        private bool IsCorrectSoFar()
        {
            // Progress is cleared on completion, so in UpdateSequence the count never exceeds the
            // sequence length; this guard also keeps the loop within the array.
            if(currentSequence.Count > sequence.Length)
            {
                return false;
            }
            for (int i=0; i<currentSequence.Count; i++)
            {
                if(currentSequence[i] != sequence[i])
                {
                    return false;
                }
            }
            return true;
        }
        
        private void ActivateCheat()
        {
            // The action runs before this cheat's progress is cleared; OnButtonPress then resets
            // every cheat.
            onActivate();
            Reset();
        }
    }
}
