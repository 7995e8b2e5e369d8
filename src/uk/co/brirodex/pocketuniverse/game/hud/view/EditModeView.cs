/*
 * Runs the edit screen for a single body. EditBody makes a body the one being edited, frames the
 * camera on it and rebuilds the attributes list. The cycle methods wrap around the game's body
 * list and call EditBody again. Buttons switch to play or move mode, randomize the name or accept
 * a typed one, or delete the body. The store and restore methods let a caller save the camera's
 * radius, focus, angles and offset and return to them later.
 */
using uk.co.lorririo.components;
using uk.co.brirodex.pocketuniverse.game.bodies;
using uk.co.brirodex.pocketuniverse.progress;
using uk.co.brirodex.pocketuniverse.statemachine;
using UnityEngine;
using UnityEngine.UI;

namespace uk.co.brirodex.pocketuniverse.game.hud.view
{
    public class EditModeView : MonoBehaviour
    {
        public ScrollRect AttributesScroller;
        public Button PlayButton;
        public Button MoveButton;
        public Button DeleteButton;
        public Button PreviousButton;
        public Button NextButton;

        public EditableLabel NameLabel;
        public Button RandomizeNameButton;

        public RectTransform SidePanelRect;
        public RectTransform RightPanelRect;
        public GameObject NothingToChange;

        float savedRadius;
        Vector3 savedFocus;
        Vector2 savedAngles;
        Vector2 savedOffset;

        RectTransform gameCanvasRectTransform;

        void Start()
        {
            gameCanvasRectTransform = Bootstrap.GetInstance().Game.Canvas.GetComponent<RectTransform>();
            PlayButton.onClick.AddListener(() =>
            {
                Bootstrap.GetInstance().StateMachine.TransitionToState(GameState.Play);
            });
            RandomizeNameButton.onClick.AddListener(() =>
            {
                NameLabel.Text = NameGenerator.GeneratePlanetName();
                // Writes the generated name to both the label and the edited body, keeping them in
                // step.
                Bootstrap.GetInstance().Game.BodyController.EditingBody.Name = NameLabel.Text;
            });
            DeleteButton.onClick.AddListener(DestroyBody);
            MoveButton.onClick.AddListener(() =>
            {
                Bootstrap.GetInstance().StateMachine.TransitionToState(GameState.MoveMode);
            });

            NameLabel.OnTextChanged.AddListener((string text) =>
            {
                Bootstrap.GetInstance().Game.BodyController.EditingBody.Name = text;
            });
        }

        #region Camera Controller util functions

        public void StoreCameraControllerValues()
        {
            CameraController cameraController = Bootstrap.GetInstance().Game.CameraController;
            savedRadius = cameraController.Radius;
            savedFocus = cameraController.Focus;
            // x holds the XZ rotation and y the ZY rotation. RestoreCameraControllerValues passes
            // them as (y, x), matching the argument order used in RepositionCameraOnBody.
            savedAngles = new Vector2(cameraController.XZRotation, cameraController.ZYRotation);
            savedOffset = cameraController.Offset;
        }

        public void RestoreCameraControllerValues()
        {
            CameraController cameraController = Bootstrap.GetInstance().Game.CameraController;
            cameraController.ZoomToRadius(savedRadius);
            cameraController.PanToPosition(savedFocus);
            cameraController.OrbitRotateToAnglesDegrees(savedAngles.y, savedAngles.x);
            cameraController.Offset = savedOffset;
        }

        #endregion

        public void EditBody(SimpleBody body)
        {
            // Set first, so that the name listeners and cycling methods, which read EditingBody,
            // act on this body.
            Bootstrap.GetInstance().Game.BodyController.EditingBody = body;
            RepositionCameraOnBody(body);
            UpdateView(body);
        }

        void UpdateView(SimpleBody body)
        {
            //clear list, and save objects for later
            while (AttributesScroller.content.transform.childCount > 0)
            {
                // Child 0 is taken each time because reparenting removes it from the content; the
                // loop ends once the content is empty.
                Transform child = AttributesScroller.content.transform.GetChild(0);
                child.SetParent(Bootstrap.GetInstance().Resources.Prefabs.UIPrefabs.transform, false);
            }
            
            NameLabel.Label.text = body.Name;
            body.PopulateUI(AttributesScroller.content, delegate
            {
            });
            // The "nothing to change" notice appears only when PopulateUI added no rows.
            NothingToChange.gameObject.SetActive(AttributesScroller.content.childCount == 0);
            // Layout is initialized after the rows are in place.
            AttributesScroller.content.GetComponent<MultiLayoutParent>().Init();
        }

        public void RepositionCameraOnBody(SimpleBody body)
        {
            if (gameCanvasRectTransform == null)
            {
                gameCanvasRectTransform = Bootstrap.GetInstance().Game.Canvas.GetComponent<RectTransform>();
            }
            CameraController cameraController = Bootstrap.GetInstance().Game.CameraController;
            Camera camera = Bootstrap.GetInstance().Game.Camera;
            cameraController.FollowObject(body.GameObject);
            // The radius is three times the body's z scale; for example, a scale of 2 gives a
            // radius of 6.
            cameraController.ZoomToRadius(body.GameObject.transform.localScale.z * 3f);
            cameraController.OrbitRotateToAnglesDegrees(30f, cameraController.XZRotation);

            // Offsets the camera so the body sits in the centre of the width the side panel leaves
            // uncovered, measured from the right edge. For example, a canvas 1000 wide with a
            // 400-wide panel leaves 600 uncovered, so viewport x is (1000 - 300)/1000 = 0.7.
            // Points at distance Radius along the rays through that x and through the screen
            // centre are compared in camera-local space.
            float canvasWidth = gameCanvasRectTransform.rect.width;
            float uncoveredWidth = canvasWidth - SidePanelRect.rect.width;
            float viewportPointX = (canvasWidth - uncoveredWidth * 0.5f) / canvasWidth;
            Vector3 viewportPoint = new Vector3(viewportPointX, 0.5f, 0);
            Ray ray = camera.ViewportPointToRay(viewportPoint);
            Vector3 projectedPoint = ray.GetPoint(cameraController.Radius);
            
            Vector3 centre = camera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0)).GetPoint(cameraController.Radius);
            Vector3 diff = Quaternion.Inverse(cameraController.transform.localRotation) * (centre - projectedPoint);

            // Only the sideways part is applied; the y and z offsets are zeroed.
            cameraController.Offset = new Vector3(-diff.x, 0, 0);
        }

        public void CycleNextBody()
        {
            System.Collections.Generic.List<SimpleBody> bodies = Bootstrap.GetInstance().Game.Bodies;
            int index = bodies.IndexOf(Bootstrap.GetInstance().Game.BodyController.EditingBody);
            // Editing stays on the current body if it is not in the list or there are fewer than
            // two bodies.
            if (index < 0 || bodies.Count < 2)
            {
                return;
            }
            index++;

            // Wraps from last to first; for example, index 4 of five bodies goes to 0.
            if (index > bodies.Count - 1) index = 0;
            EditBody(bodies[index]);
        }

        public void CyclePreviousBody()
        {
            System.Collections.Generic.List<SimpleBody> bodies = Bootstrap.GetInstance().Game.Bodies;
            int index = bodies.IndexOf(Bootstrap.GetInstance().Game.BodyController.EditingBody);
            if (index < 0 || bodies.Count < 2)
            {
                return;
            }
            index--;

            if (index < 0) index = bodies.Count - 1;
            EditBody(bodies[index]);
        }

        public void DestroyBody()
        {
            Bootstrap bootstrap = Bootstrap.GetInstance();
            SimpleBody body = bootstrap.Game.BodyController.EditingBody;
            // Editing is cleared and play state entered before the body's destruction is
            // triggered.
            bootstrap.Game.BodyController.EditingBody = null;
            bootstrap.StateMachine.TransitionToState(GameState.Play);

            // Destroying a red giant while the white dwarf is still locked unlocks it and posts a
            // notification. Later destructions skip this because the key is then unlocked.
            if (body.SubType == SimpleBody.BodySubType.RedGiant &&
                bootstrap.Progress.IsLocked(UnlockableKey.WhiteDwarf))
            {
                bootstrap.Progress.SetLocked(UnlockableKey.WhiteDwarf, false);
                Notifications.Post("White Dwarf Unlocked"
                    , "Well done! you have discovered a White Dwarf."
                    , true
                    , 4f);
            }

            body.TriggerDestruction();
        }
    }
}
