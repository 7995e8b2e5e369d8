/*
 * One entry in an extra-body grid that is also an unlockable. Its key is UnlockableKey, stored
 * under the key's string form. IsLocked reports false whenever IsLockable is off. Clicking makes
 * this entry the Selected one of the nearest parent grid.
 */
using UnityEngine;
using UnityEngine.UI;

namespace uk.co.brirodex.pocketuniverse.game.hud.view
{
    public class ExtraBodyOptionView : MonoBehaviour, progress.IUnlockable
    {
        private bool isLocked = false;

        public bool IsLockable = true;

        public string UnlockHint;
        public progress.UnlockableKey UnlockableKey;
        public object Key { get { return UnlockableKey; } }
        public string PlayerPrefsKey { get { return Key.ToString(); } }

        public string Hint { get { return UnlockHint; } }
        public bool IsLocked
        {
            get { return IsLockable ? isLocked : false; }
            set
            {
                isLocked = value;
                SetLocked(isLocked);
            }
        }

        public Color SelectedColor;
        public Image FrameImage;
        public Button Button;
        public RawImage BodyImage;
        public Text BodyNameText;
        public GameObject Prefab;
        public GameObject LockedOverlay;

        void Awake()
        {
            Button.onClick.AddListener(OnSelect);
        }

        void OnSelect()
        {
            BodySelectionExtraBodiesView view = GetComponentInParent<BodySelectionExtraBodiesView>();
            // Entries with no grid above them fall back to the main extra-bodies grid on the body
            // selection view.
            if (view == null)
            {
                view = Bootstrap.GetInstance().Game.HeadsUpDisplay.BodySelectionView.ExtraBodiesView;
            }
            view.Selected = this;
        }

        public void SetLocked(bool locked)
        {
            // Only toggles the overlay; the locked flag itself is stored by the IsLocked setter.
            LockedOverlay.gameObject.SetActive(locked);
        }
    }
}
