/*
 * Drives the body-selection screen. PopulateBodies fills the scroller with one option per ordered
 * prefab. It then appends placeholder options for the extra-body panels: a Christmas one only when
 * IsChristmas is set, then the solar-system one. When the scroller's selection changes, a real
 * prefab updates the config view and camera, while a placeholder shows its matching extra-body
 * panel. The select button applies the config, steps the state machine back and records the index
 * that Back later scrolls to.
 */
using System.Collections;
using System.Collections.Generic;
using uk.co.brirodex.pocketuniverse.resources.prefabs.bodies;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace uk.co.brirodex.pocketuniverse.game.hud.view
{
    public class BodySelectionView : MonoBehaviour
    {
        public BodyConfigView BodyConfigView;
        public BodySelectionExtraBodiesView ExtraBodiesView;
        public BodySelectionExtraBodiesView ExtraSpecialBodiesView;
        public ScrollSnap BodySelectionScroller;
        public BodySelectionCameraManager CameraManager;
        public CanvasGroup Dimmer;
        public Button SelectButton;
        public ExtraBodyViewType ActiveExtraBodyView;
        public int PreviouslySelectedIndex;
        public bool IsChristmas;

        void Start()
        {
            SelectButton.onClick.AddListener(OnSelectButtonClick);
        }

        public IEnumerator PopulateBodies()
        {
            Bootstrap bootstrap = Bootstrap.GetInstance();

            CameraManager.Populate();

            BodySelectionScroller.ScrollRect.content.DestroyAllChildren();

            foreach (SimpleBodyPrefab prefab in bootstrap.Resources.Prefabs.BodyPrefabs.OrderedList)
            {
                CreateBodyOptionView(prefab);    
            }

            // Placeholders are created after every prefab, which ReorderBodyList relies on.
            if (IsChristmas)
            {
                ExtraSpecialBodiesView.BodyOptionView = CreateBodyOptionView(null);
                ExtraSpecialBodiesView.BodyOptionView.Type = ExtraBodyViewType.Christmas;
                
                // Passing -1 for both values hides the bars and their container on a placeholder.
                ExtraSpecialBodiesView.BodyOptionView.SetProperties(-1, -1);
                // Assigning Selected copies the first extra body's picture and lock state onto the
                // placeholder, so Bodies must have at least one entry.
                ExtraSpecialBodiesView.Selected = ExtraSpecialBodiesView.Bodies[0];
            }
            ExtraBodiesView.BodyOptionView = CreateBodyOptionView(null);
            ExtraBodiesView.BodyOptionView.Type = ExtraBodyViewType.OurSolarSystem;

            ExtraBodiesView.BodyOptionView.SetProperties(-1, -1);
            ExtraBodiesView.Selected = ExtraBodiesView.Bodies[0];

            // Removing old listeners first keeps exactly one handler registered when
            // PopulateBodies runs again.
            BodySelectionScroller.OnSelectedObjectChanged.RemoveAllListeners();
            BodySelectionScroller.OnSelectedObjectChanged.AddListener(OnSelectedObjectChanged);

            yield return new WaitForEndOfFrame();
        }

        /// <summary>
        /// Rebuilds the child order to match the newly ordered prefab list. It always takes child 0
        /// because detaching shifts the rest down. Entries with no prefab (the extra-body
        /// placeholders, created after every prefab) keep their slots at the end.
        /// </summary>
        public void ReorderBodyList()
        {
            Bootstrap bootstrap = Bootstrap.GetInstance();
            bootstrap.OrderBodies();

            // The array is sized by all children, placeholders included, so the slots past the
            // prefab count are left for them.
            BodyOptionView[] bodyOptions = new BodyOptionView[BodySelectionScroller.ScrollRect.content.childCount];

            for(int i = 0; i < bodyOptions.Length; ++i)
            {
                Transform child = BodySelectionScroller.ScrollRect.content.GetChild(0);
                BodyOptionView optionView = child.GetComponent<BodyOptionView>();
                int newIndex = bootstrap.Resources.Prefabs.BodyPrefabs.OrderedList.IndexOf(optionView.Prefab);
                // For example, with five prefabs and one placeholder, the placeholder is the sixth
                // child taken, so i is 5 and it lands in slot 5.
                if (newIndex == -1)
                {
                    newIndex = i;
                }
                bodyOptions[newIndex] = optionView;
                // Each child is parked under the bootstrap object until every entry has been
                // placed in the array.
                child.SetParent(bootstrap.transform, false);
            }

            for(int i = 0; i < bodyOptions.Length; ++i)
            {
                // Reattaching in array order appends each entry at the end, so the final sibling
                // order matches the array.
                bodyOptions[i].transform.SetParent(BodySelectionScroller.ScrollRect.content, false);
            }

            CameraManager.ReorderBodies();
        }

        /// <summary>
        /// With a prefab, this initializes it, copies its lock state and properties onto the
        /// option, and links the prefab back to the option. With null, only the bare entry is made,
        /// and the caller sets Type and properties.
        /// </summary>
        BodyOptionView CreateBodyOptionView(SimpleBodyPrefab prefab)
        {
            Bootstrap bootstrap = Bootstrap.GetInstance();

            GameObject optionObject = Instantiate(bootstrap.Resources.Prefabs.UIPrefabs.BodySelectionOption);
            optionObject.transform.SetParent(BodySelectionScroller.ScrollRect.content, false);
            BodyOptionView optionView = optionObject.GetComponent<BodyOptionView>();
            optionView.ScrollRect = BodySelectionScroller;

            optionView.Prefab = prefab;

            if (optionView.Prefab != null)
            {
                optionView.Prefab.Initialize();
                optionView.SetLocked(prefab.IsLocked);
                optionView.SetProperties(prefab.TemperatureProperty, prefab.WaterProperty);
                prefab.BodyOptionView = optionView;
            }
            return optionView;
        }

        public void OnSelectedObjectChanged(GameObject obj)
        {
            if(obj == null)
            {
                return;
            }
            BodyOptionView curOption = obj.GetComponent<BodyOptionView>();
            SimpleBodyPrefab prefab = curOption.Prefab;
            // A real prefab hides both extra panels and updates the config view and camera. The
            // select button is enabled only if the prefab is unlocked.
            if (prefab != null)
            {
                ExtraBodiesView.gameObject.SetActive(false);
                ExtraSpecialBodiesView.gameObject.SetActive(false);
                BodyConfigView.UpdateShownProperties(prefab);
                CameraManager.OnSelectedObjectChanged(obj);
                ActiveExtraBodyView = ExtraBodyViewType.None;
                SelectButton.interactable = !prefab.IsLocked;
            }
            else
            {
                // Clears the config view's prefab while an extra panel is showing.
                BodyConfigView.BodyPrefab = null;
                if (curOption.Type == ExtraBodyViewType.OurSolarSystem)
                {
                    ActiveExtraBodyView = ExtraBodyViewType.OurSolarSystem;
                    ExtraBodiesView.gameObject.SetActive(true);
                    ExtraSpecialBodiesView.gameObject.SetActive(false);
                    // Assigning Selected to itself reruns its setter. This refreshes the
                    // placeholder picture, the highlight and the select button when the panel
                    // reappears.
                    ExtraBodiesView.Selected = ExtraBodiesView.Selected;
                }
                else if (curOption.Type == ExtraBodyViewType.Christmas)
                {
                    ActiveExtraBodyView = ExtraBodyViewType.Christmas;
                    ExtraSpecialBodiesView.gameObject.SetActive(true);
                    ExtraBodiesView.gameObject.SetActive(false);
                    ExtraSpecialBodiesView.Selected = ExtraSpecialBodiesView.Selected;
                }
            }
        }

        public void Back()
        {
            // Scrolls back to the index recorded at the last select, then invokes the button's
            // click, which runs OnSelectButtonClick and any other listeners.
            BodySelectionScroller.ScrollTo(PreviouslySelectedIndex, 0);
            SelectButton.onClick.Invoke();
        }

        public void OnSelectButtonClick()
        {
            BodyConfigView.OnSelectedButtonPress();
        
            Bootstrap bootstrap = Bootstrap.GetInstance();
            bootstrap.StateMachine.TransitionBack();
            // The index is read after the transition back, so it is the scroller's selection at
            // this click.
            PreviouslySelectedIndex = BodySelectionScroller.GetSelectedIndex();
        }
    }
}
