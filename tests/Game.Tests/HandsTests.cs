/*
 * Drives play through simulated mouse, touch and key input and checks how the picker, launching,
 * edit mode, move mode and camera respond, then checks the gesture recognizers on their own. Game
 * tests start a new game through Scene.Play with every picker option on the rocky planet enabled,
 * feed input with Input.SetMouse or Input.SetTouches, and step the engine between frames so each
 * input is seen once. Helpers convert between world and screen points through the game camera and
 * the input's ScreenToWorldPosition, and Drag, Press and TwoFingers spread a gesture over a set
 * number of frames. The gesture tests build a fresh PointerInputHandler, feed it touches frame by
 * frame and record the types it reports.
 */
using System;
using System.Collections.Generic;
using uk.co.brirodex.pocketuniverse;
using uk.co.brirodex.pocketuniverse.game;
using uk.co.brirodex.pocketuniverse.game.bodies;
using uk.co.brirodex.pocketuniverse.game.hud;
using uk.co.brirodex.pocketuniverse.game.hud.view;
using uk.co.brirodex.pocketuniverse.progress;
using uk.co.brirodex.pocketuniverse.resources.prefabs.bodies;
using uk.co.brirodex.pocketuniverse.resources.prefabs.ui;
using uk.co.brirodex.pocketuniverse.statemachine;
using uk.co.lorririo.components;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    public class HandsTests
    {
        // The rocky planet with all its picker options on.
        private static void SceneData(Bootstrap b)
        {
            RockyPlanetBodyPrefab rocky = Scene.Rocky(b, 1);
            // Switching every modifier on makes each matching control appear in the picker and the
            // edit panel, which the picker and edit tests then change.
            rocky.MassModifierEnabled = rocky.DensityModifierEnabled = rocky.PositionLockedModifierEnabled = true;
            rocky.SpinSpeedModifierEnabled = rocky.RingColorModifierEnabled = rocky.ColorModifierEnabled = true;
            rocky.RepulsiveGravityModifierEnabled = true;
            rocky.MassEditModifierEnabled = rocky.SpinAngleEditModifierEnabled = rocky.PositionLockedEditModifierEnabled = true;
        }

        // A new game from the main menu, as NewGameView's confirm starts it, run until its setup is done.
        private static Bootstrap StartGame()
        {
            return Scene.Play(SceneData);
        }

        // The picker's row of the named body.
        private static int Index(Bootstrap b, string name)
        {
            // Returns -1 when no prefab has that name; the picker rows are expected to follow
            // OrderedList, so this is also the row index.
            return b.Resources.Prefabs.BodyPrefabs.OrderedList.FindIndex(p => p.Name == name);
        }

        private static BodyOptionView Option(Bootstrap b, int index)
        {
            // The picker's content children are the option rows, in OrderedList order, with the
            // solar system placeholder as the last child.
            return b.Game.HeadsUpDisplay.BodySelectionView.BodySelectionScroller.ScrollRect.content.GetChild(index).GetComponent<BodyOptionView>();
        }

        private static Vector3 Screen(Bootstrap b, Vector3 world)
        {
            Vector3 p = b.Game.Camera.WorldToScreenPoint(world);
            // The depth from WorldToScreenPoint is dropped, since the mouse and touch positions
            // fed in are flat screen points.
            return new Vector3(p.x, p.y, 0);
        }

        private static Vector3 World(Bootstrap b, Vector3 screen)
        {
            return (Vector3)b.Input.ScreenToWorldPosition(screen);
        }

        // A mouse drag (button 0 left, 1 right, 2 middle), ten frames of movement, released at the end (over the UI or not).
        private static void Drag(Vector3 from, Vector3 to, int button = 0, bool releaseOverUI = false)
        {
            // The first frame is the press at the start point, and the loop's last frame (i = 10)
            // sits exactly on the end point, so the release happens where the movement stopped.
            Input.SetMouse(from, true, button);
            Engine.Step();
            for (int i = 1; i <= 10; i++)
            {
                Input.SetMouse(Vector3.Lerp(from, to, i / 10f), true, button);
                Engine.Step();
            }
            // The over-UI flag is set only for the release frame and cleared after it, so a
            // cancelled drop does not leave later input treated as being over the UI.
            EventSystem.PointerOverUI = releaseOverUI;
            Input.SetMouse(to, false, button);
            Engine.Step();
            EventSystem.PointerOverUI = false;
        }

        // A mouse press held on a point for the given frames, then released.
        private static void Press(Vector3 at, int frames)
        {
            Input.SetMouse(at, true);
            // A press of 70 frames counts as a long press in these tests and 3 frames as a tap;
            // the caller then steps further so the resulting state change can finish.
            Engine.Step(frames);
            Input.SetMouse(at, false);
            Engine.Step();
        }

        // The selected body dragged from one screen point to another and launched.
        private static SimpleBody Launch(Bootstrap b, Vector3 from, Vector3 to)
        {
            SimpleBody body = b.Game.BodyController.SelectedBody;
            Drag(from, to);
            return body;
        }

        // A body launched at rest at the centre of the screen.
        private static SimpleBody LaunchAtCentre(Bootstrap b)
        {
            Vector3 centre = new Vector3(540, 960);
            // Dragging from a point to itself gives no drag vector, so the body is launched with
            // zero velocity, as DropOnABodyGivesTheOrbitVelocityAndDropOnUICancels asserts.
            SimpleBody body = Launch(b, centre, centre);
            Engine.Step(2);
            return body;
        }

        // Two fingers moving from one pair of points to another over five frames, then lifted.
        private static void TwoFingers(Vector2 a0, Vector2 b0, Vector2 a1, Vector2 b1)
        {
            Input.SetTouches(new Touch(0, TouchPhase.Began, a0, Vector2.zero), new Touch(1, TouchPhase.Began, b0, Vector2.zero));
            Engine.Step();
            for (int i = 1; i <= 5; i++)
            {
                // Each move frame gives a fifth of the way from the start pair to the end pair,
                // with each finger's delta set to that fifth, so the fifth frame lands on a1 and
                // b1.
                Input.SetTouches(new Touch(0, TouchPhase.Moved, Vector2.Lerp(a0, a1, i / 5f), (a1 - a0) / 5f),
                    new Touch(1, TouchPhase.Moved, Vector2.Lerp(b0, b1, i / 5f), (b1 - b0) / 5f));
                Engine.Step();
            }
            // An empty touch set lifts both fingers, ending the gesture before the caller's next
            // input.
            Input.SetTouches();
            Engine.Step();
        }

        // Edit mode, then move mode, on a body launched from a screen point with some speed, the camera settled.
        private static SimpleBody MoveMode(Bootstrap b, Vector3 at)
        {
            // Dragging 40 pixels to the left launches the body with some velocity, which the move
            // mode tests rely on to see velocity handles change it.
            SimpleBody body = Launch(b, at, at - new Vector3(40, 0));
            Engine.Step(2);
            // A 70 frame press on the body opens edit mode, and the move button then switches edit
            // mode into move mode.
            Press(Screen(b, body.transform.position), 70);
            Engine.Step(70);
            b.Game.HeadsUpDisplay.EditModeView.MoveButton.onClick.Invoke();
            Engine.Step(70);
            Assert.Equal(GameState.MoveMode, Scene.State(b));
            return body;
        }

        // A caller of the gesture part: it creates the handler, adds the recognizers (each asking for the lowest
        // priority), feeds each frame's touches, updates the handler once a frame and collects what it recognizes.
        private static List<GestureType> Gestures(GestureRecognizer[] recognizers, params Touch[][] frames)
        {
            // Reset comes first so touches and time from an earlier call do not carry over into
            // this handler.
            Engine.Reset();
            PointerInputHandler handler = new PointerInputHandler();
            // Every recognizer is given the same priority, 10.
            foreach (GestureRecognizer recognizer in recognizers) handler.AddGestureRecognizer(recognizer, 10);
            List<GestureType> seen = new List<GestureType>();
            handler.OnGestureRecognized.AddListener(g => seen.Add(g.Type));
            foreach (Touch[] touches in frames)
            {
                Input.SetTouches(touches);
                Engine.Step();
                // The handler is updated after each step, so it sees each frame's touches once,
                // and recognitions are collected through the listener in the order they happen.
                handler.Update();
            }
            return seen;
        }

        // The touches of one frame: one finger per x, all in the same phase, on one line.
        private static Touch[] Fingers(TouchPhase phase, params float[] xs)
        {
            Touch[] touches = new Touch[xs.Length];
            // Each finger's id is its position in the array and every finger sits at y 500, so
            // only the x values differ between frames; an empty xs gives a frame with no touches.
            for (int i = 0; i < xs.Length; i++) touches[i] = new Touch(i, phase, new Vector2(xs[i], 500), Vector2.zero);
            return touches;
        }

        private static GestureRecognizer[] OneFinger()
        {
            // A new pair is made for each call, since a recognizer keeps no state shared with
            // another handler that way.
            return new GestureRecognizer[] { new OneFingerTapGestureRecognizer(), new OneFingerLongPressGestureRecognizer() };
        }

        [Fact]
        public void PickerListsBodiesInOrderAndSelectsTheChosenOneWithItsOptions()
        {
            Bootstrap b = StartGame();
            BodySelectionView picker = b.Game.HeadsUpDisplay.BodySelectionView;
            Assert.Equal(GameState.Play, Scene.State(b));

            b.Game.HeadsUpDisplay.HeadsUpDisplayView.BodySelectButton.onClick.Invoke();
            Engine.Step(70);
            Assert.Equal(GameState.BodySelect, Scene.State(b));
            int rockyRow = Index(b, "Rocky Planet"), moonRow = Index(b, "Moon");
            // The rocky planet comes before the moon, and only the moon row shows a locked overlay
            // in a new game.
            Assert.True(rockyRow < moonRow);
            Assert.False(Option(b, rockyRow).LockedOverlay.activeSelf);
            Assert.True(Option(b, moonRow).LockedOverlay.activeSelf);

            Option(b, moonRow).ScrollToThis();
            Engine.Step(40);
            Assert.Equal("Moon", picker.BodyConfigView.BodyPrefab.Name);
            // A locked body can be scrolled to and shown, but the select button stays off and a
            // hint is shown instead.
            Assert.False(picker.SelectButton.interactable);
            Assert.True(picker.BodyConfigView.HintText.gameObject.activeSelf);

            Option(b, rockyRow).ScrollToThis();
            Engine.Step(40);
            SimpleBodyPrefab rocky = picker.BodyConfigView.BodyPrefab;
            Assert.Equal("Rocky Planet", rocky.Name);
            Assert.True(picker.SelectButton.interactable);
            var ui = b.Resources.Prefabs.UIPrefabs;
            // These are the picker's config controls, reached through the UI prefab containers,
            // each changed as a player would before pressing select.
            UnityEngine.UI.Slider mass = ui.MassSliderContainer.GetComponent<MassSliderContainerView>().Slider;
            mass.value = mass.minValue;
            ui.IntegerSpinnerContainer.GetComponent<IntegerSpinnerContainerView>().Spinner.PlusButton.onClick.Invoke();
            ui.PositionLockedSwitchContainer.GetComponent<PositionLockedSwitchContainer>().LockedButton.onClick.Invoke();
            ui.RepulsiveGravitySwitchContainer.GetComponent<PositionLockedSwitchContainer>().LockedButton.onClick.Invoke();
            ui.SpinSpeedSliderContainer.GetComponent<SpinSpeedSliderContainerView>().Slider.value = 12;
            ui.RingSpinnerContainer.GetComponent<RingSpinnerContainerView>().Spinner.PlusButton.onClick.Invoke();
            ui.MultiColorSpinnerContainer.GetComponent<MultiColorSpinnerContainerView>().Spinner.PlusButton.onClick.Invoke();

            picker.SelectButton.onClick.Invoke();
            Engine.Step(70);
            Assert.Equal(GameState.Play, Scene.State(b));
            SimpleBody selected = b.Game.BodyController.SelectedBody;
            // The selected body is the one at the top of the rocky prefab's pool, now carrying
            // every change made above.
            Assert.Same(rocky.Pool.Peek(), selected);
            Assert.Equal(mass.minValue, selected.Mass);
            // One press of the integer spinner's plus gives a density of 2.
            Assert.Equal(2, selected.Density);
            Assert.True(selected.IsPositionLocked);
            Assert.True(selected.IsRepulsiveGravity);
            Assert.Equal(12, selected.SpinSpeed);
            Assert.Same(b.Resources.Constants.DefaultRingColors[1], selected.RingColor);
            Assert.Same(b.Resources.Constants.DefaultRockyColors[1], ((ColoredBody)selected).Color);
            // The option row and the HUD's select image both show the picker camera's first render
            // texture.
            Assert.Same(picker.CameraManager.RenderTextures[0], Option(b, rockyRow).Image.texture);
            Assert.Same(picker.CameraManager.RenderTextures[0], b.Game.HeadsUpDisplay.HeadsUpDisplayView.BodySelectImage.texture);
        }

        [Fact]
        public void PickerLeftBetweenTwoOptionsSnapsToTheNearer()
        {
            Bootstrap b = StartGame();
            BodySelectionView picker = b.Game.HeadsUpDisplay.BodySelectionView;
            b.Game.HeadsUpDisplay.HeadsUpDisplayView.BodySelectButton.onClick.Invoke();
            Engine.Step(70);
            UnityEngine.UI.ScrollRect scroll = picker.BodySelectionScroller.ScrollRect;
            // Rows are spread evenly over the normalized scroll range, so step is 1 divided by one
            // less than the row count: with 5 rows step is 0.25, and a moon at row 2 sits at 0.5.
            // The scroll starts a fifth of a step past the moon (0.55 here) and must snap back.
            float step = 1f / (scroll.content.childCount - 1), moon = step * Index(b, "Moon");
            scroll.normalizedPosition = new Vector2(moon + step * 0.2f, 0);
            Engine.Step(300);
            Assert.True(Math.Abs(scroll.normalizedPosition.x - moon) < 0.01f);
            // After the snap the scroll has stopped moving and the moon is the body shown.
            Assert.Equal(Vector2.zero, scroll.velocity);
            Assert.Equal("Moon", picker.BodyConfigView.BodyPrefab.Name);
        }

        [Fact]
        public void PickerBackKeyReturnsToTheLastConfirmedBody()
        {
            Bootstrap b = StartGame();
            BodySelectionView picker = b.Game.HeadsUpDisplay.BodySelectionView;
            SimpleBody selected = b.Game.BodyController.SelectedBody;
            b.Game.HeadsUpDisplay.HeadsUpDisplayView.BodySelectButton.onClick.Invoke();
            Engine.Step(70);
            Option(b, Index(b, "Moon")).ScrollToThis();
            Engine.Step(40);
            Assert.Equal("Moon", picker.BodyConfigView.BodyPrefab.Name);

            // Escape leaves the picker without selecting the moon, so the shown body goes back to
            // the rocky planet and the same selected body object is kept.
            Input.PressKey(KeyCode.Escape);
            Engine.Step(70);
            Assert.Equal(GameState.Play, Scene.State(b));
            Assert.Equal("Rocky Planet", picker.BodyConfigView.BodyPrefab.Name);
            Assert.Same(selected, b.Game.BodyController.SelectedBody);
            Assert.False(picker.gameObject.activeSelf);
        }

        [Fact]
        public void SolarSystemPlaceholderShowsItsGridAndLaunchesItsBody()
        {
            Bootstrap b = StartGame();
            // Mercury is unlocked so the solar system placeholder can be selected; the placeholder
            // row has no prefab.
            b.Progress.SetLocked(UnlockableKey.Mercury, false);
            BodySelectionView picker = b.Game.HeadsUpDisplay.BodySelectionView;
            b.Game.HeadsUpDisplay.HeadsUpDisplayView.BodySelectButton.onClick.Invoke();
            Engine.Step(70);
            BodyOptionView placeholder = Option(b, picker.BodySelectionScroller.ScrollRect.content.childCount - 1);
            Assert.Null(placeholder.Prefab);
            placeholder.ScrollToThis();
            Engine.Step(40);
            Assert.Equal(ExtraBodyViewType.OurSolarSystem, picker.ActiveExtraBodyView);
            Assert.True(picker.ExtraBodiesView.gameObject.activeSelf);
            Assert.Null(picker.BodyConfigView.BodyPrefab);
            Assert.True(picker.SelectButton.interactable);

            picker.SelectButton.onClick.Invoke();
            Engine.Step(70);
            Assert.Equal(GameState.Play, Scene.State(b));
            // Launching from the placeholder gives the solar system body "Mercury", and afterwards
            // no body is selected.
            LaunchAtCentre(b);
            Assert.Single(b.Game.Bodies);
            Assert.Equal("Mercury", b.Game.Bodies[0].Name);
            Assert.Null(b.Game.BodyController.SelectedBody);
        }

        [Fact]
        public void DragOnThePlayAreaPlacesTheBodyAndLaunchesItAgainstTheDrag()
        {
            Bootstrap b = StartGame();
            Vector3 from = new Vector3(540, 800), to = new Vector3(640, 700);
            // Screen points are converted to world points before launching, to compute the
            // velocity the launch should give.
            Vector3 start = World(b, from), end = World(b, to);
            float speed = Time.timeScale;
            SimpleBody body = Launch(b, from, to);

            Assert.Contains(body, b.Game.Bodies);
            Assert.True(body.IsLaunched);
            Assert.Same(b.Game.Universe, body.transform.parent);
            // The velocity is the opposite of the drag vector from start to end in world space, so
            // adding that vector back gives about zero.
            Assert.True((body.Velocity + (end - start)).magnitude < 1e-3f);
            Assert.Equal(speed, Time.timeScale);
            Assert.True(body.GetComponent<BodyTrail>().Trail.gameObject.activeSelf);
            TextMesh label = body.GetComponent<BodyNameOverlay>().Name;
            Assert.Equal(body.Name, label.text);
            Engine.Step();
            float distance = (b.Game.Camera.transform.position - label.transform.position).magnitude;
            // The name label is scaled by its distance from the camera, 0.004 per unit, divided by
            // the body's world scale: at a distance of 50 for a body of scale 2 that is 0.1.
            Assert.Equal(distance * 0.004f / body.transform.lossyScale.x, label.transform.localScale.x, 4);
            // After a launch a new body is selected, different from the one just launched.
            Assert.NotSame(body, b.Game.BodyController.SelectedBody);
            Assert.NotNull(b.Game.BodyController.SelectedBody);
        }

        [Fact]
        public void OneFingerTouchPlacesTheBodyAndLaunchesItAgainstTheDrag()
        {
            Bootstrap b = StartGame();
            Vector2 from = new Vector2(540, 800), to = new Vector2(640, 700);
            Vector3 start = World(b, from), end = World(b, to);
            SimpleBody body = b.Game.BodyController.SelectedBody;
            Input.SetTouches(new Touch(0, TouchPhase.Began, from, Vector2.zero));
            // The finger is held still for ten frames before moving, then moves a fifth of the way
            // each frame for five frames, and is released at the end point.
            Engine.Step();
            Input.SetTouches(new Touch(0, TouchPhase.Stationary, from, Vector2.zero));
            Engine.Step(10);
            for (int i = 1; i <= 5; i++)
            {
                Input.SetTouches(new Touch(0, TouchPhase.Moved, Vector2.Lerp(from, to, i / 5f), (to - from) / 5f));
                Engine.Step();
            }
            Input.SetTouches(new Touch(0, TouchPhase.Ended, to, Vector2.zero));
            Engine.Step();
            // The touches are cleared after the Ended frame so the finger is fully lifted before
            // the asserts.
            Input.SetTouches();
            Engine.Step();

            Assert.Contains(body, b.Game.Bodies);
            Assert.True((body.Velocity + (end - start)).magnitude < 1e-3f);
        }

        [Fact]
        public void DropOnABodyGivesTheOrbitVelocityAndDropOnUICancels()
        {
            Bootstrap b = StartGame();
            SimpleBody centre = Launch(b, new Vector3(540, 960), new Vector3(540, 960));
            // A drop on the same point as the press gives a body with no velocity, used here as
            // the body to orbit.
            Assert.Equal(Vector3.zero, centre.Velocity);
            Engine.Step(2);

            Vector3 from = new Vector3(540, 700);
            // Dropping on the centre body's screen point gives the new body a circular orbit speed
            // instead of a velocity against the drag.
            SimpleBody orbiter = Launch(b, from, Screen(b, centre.Position));
            Vector3 r = orbiter.Position - centre.Position;
            float g = b.Game.Physics.GravitationalConstant, d = b.Game.Physics.DistanceMultiplier;
            // Orbit speed is the square root of G times the central mass, divided by the distance
            // times the distance multiplier squared: with G 1, mass 4, distance 1 and multiplier 1
            // it is 2.
            Assert.Equal(Mathf.Sqrt(g * centre.Mass / (r.magnitude * d * d)), orbiter.Velocity.magnitude, 3);
            // The velocity is at right angles to the line between the bodies and lies flat, with
            // no y part.
            Assert.Equal(0f, Vector3.Dot(r, orbiter.Velocity), 3);
            Assert.Equal(0f, orbiter.Velocity.y, 3);

            SimpleBody cancelled = b.Game.BodyController.SelectedBody;
            float speed = Time.timeScale;
            // The drag is released over the UI, which cancels the launch: the body stays selected
            // and unlaunched, is kept out of the universe, and time is unchanged.
            Drag(new Vector3(300, 500), new Vector3(400, 500), 0, true);
            Assert.DoesNotContain(cancelled, b.Game.Bodies);
            Assert.False(cancelled.IsLaunched);
            Assert.Same(cancelled, b.Game.BodyController.SelectedBody);
            Assert.NotSame(b.Game.Universe, cancelled.transform.parent);
            Assert.False(b.Game.HeadsUpDisplay.HeadsUpDisplayView.BodyRecycleArea.activeSelf);
            Assert.Equal(speed, Time.timeScale);
        }

        [Fact]
        public void ObservationModeHidesThePickerAndPlacesNothing()
        {
            Bootstrap b = StartGame();
            var hud = b.Game.HeadsUpDisplay.HeadsUpDisplayView;
            hud.ObservationModeButton.onClick.Invoke();
            Assert.False(hud.BodySelectButton.gameObject.activeSelf);
            // In observation mode a drag on the play area places no body, and turning the mode off
            // again brings launching back.
            Drag(new Vector3(540, 800), new Vector3(640, 700));
            Assert.Empty(b.Game.Bodies);

            hud.ObservationModeButton.onClick.Invoke();
            Assert.True(hud.BodySelectButton.gameObject.activeSelf);
            LaunchAtCentre(b);
            Assert.Single(b.Game.Bodies);
        }

        [Fact]
        public void LongPressOnABodyEditsItsPropertiesAndNameUntilPlay()
        {
            Bootstrap b = StartGame();
            SimpleBody body = LaunchAtCentre(b);
            float speed = Time.timeScale;
            Press(Screen(b, body.Position), 70);
            Engine.Step(70);
            Assert.Equal(GameState.EditMode, Scene.State(b));
            Assert.Same(body, b.Game.BodyController.EditingBody);
            // Edit mode stops time and makes the pressed body the one being edited; Play below
            // restores the time scale from before.
            Assert.Equal(0f, Time.timeScale);

            EditModeView edit = b.Game.HeadsUpDisplay.EditModeView;
            Assert.Equal(body.Name, edit.NameLabel.Label.text);
            RectTransform attributes = edit.AttributesScroller.content;
            UnityEngine.UI.Slider mass = attributes.GetComponentInChildren<MassSliderContainerView>().Slider;
            mass.value = mass.minValue;
            // The mass slider writes straight into the body, with no apply step.
            Assert.Equal(mass.minValue, body.Mass);
            attributes.GetComponentInChildren<IntegerSpinnerContainerView>().Spinner.PlusButton.onClick.Invoke();
            // In edit mode the integer spinner is the spin angle control: one plus press gives 1.
            Assert.Equal(1f, body.SpinAngle);
            Assert.False(edit.NothingToChange.activeSelf);

            // A name ends editing through onEndEdit, and the randomize button replaces it and
            // updates the label text.
            edit.NameLabel.InputField.onEndEdit.Invoke("Tycho");
            Assert.Equal("Tycho", body.Name);
            edit.RandomizeNameButton.onClick.Invoke();
            Assert.NotEqual("Tycho", body.Name);
            Assert.Equal(body.Name, edit.NameLabel.Text);

            edit.PlayButton.onClick.Invoke();
            Engine.Step(70);
            Assert.Equal(GameState.Play, Scene.State(b));
            Assert.Null(b.Game.BodyController.EditingBody);
            Assert.Equal(speed, Time.timeScale);
            Assert.True(b.Game.HeadsUpDisplay.HeadsUpDisplayView.gameObject.activeSelf);
            Assert.False(edit.gameObject.activeSelf);
        }

        [Fact]
        public void DoubleTapFollowsABodyAndHudEditThenDeleteDestroysIt()
        {
            Bootstrap b = StartGame();
            SimpleBody body = LaunchAtCentre(b);
            Vector3 at = Screen(b, body.Position);
            // Two short presses on the same spot act as a double tap: the camera follows the body
            // and the HUD's edit button appears.
            Press(at, 3);
            Press(at, 3);
            Engine.Step(70);
            Assert.Same(body.gameObject, b.Game.CameraController.FollowedObject);
            Assert.True(b.Game.HeadsUpDisplay.HeadsUpDisplayView.EditButton.gameObject.activeSelf);

            b.Game.HeadsUpDisplay.HeadsUpDisplayView.EditButton.onClick.Invoke();
            Engine.Step(70);
            Assert.Equal(GameState.EditMode, Scene.State(b));
            b.Game.HeadsUpDisplay.EditModeView.DeleteButton.onClick.Invoke();
            Engine.Step(200);
            Assert.Equal(GameState.Play, Scene.State(b));
            Assert.DoesNotContain(body, b.Game.Bodies);
            // Unity's equality operator makes a destroyed object compare equal to null, so this
            // checks the body was destroyed, not just removed from the list.
            Assert.True(body == null);
        }

        [Fact]
        public void EditNextAndPreviousEditTheBodyShown()
        {
            Bootstrap b = StartGame();
            // Both bodies are launched at rest near the top edge, far apart, so the press on the
            // first one cannot pick the second.
            SimpleBody first = Launch(b, new Vector3(100, 1900), new Vector3(100, 1900));
            SimpleBody second = Launch(b, new Vector3(980, 1900), new Vector3(980, 1900));
            Engine.Step(2);
            Press(Screen(b, first.transform.position), 70);
            Engine.Step(70);
            EditModeView edit = b.Game.HeadsUpDisplay.EditModeView;
            Assert.Same(first, b.Game.BodyController.EditingBody);

            edit.NextButton.onClick.Invoke();
            Assert.Equal(second.Name, edit.NameLabel.Label.text);
            Assert.Same(second, b.Game.BodyController.EditingBody);
            edit.PreviousButton.onClick.Invoke();
            Assert.Same(first, b.Game.BodyController.EditingBody);
            // With two bodies, Previous from the first wraps round to the second, and Next goes
            // the other way.
            edit.PreviousButton.onClick.Invoke();
            Assert.Same(second, b.Game.BodyController.EditingBody);

            edit.DeleteButton.onClick.Invoke();
            Engine.Step(200);
            Assert.True(second == null);
            // Deleting the body being edited leaves only the other one.
            Assert.Equal(new[] { first }, b.Game.Bodies);
        }

        [Fact]
        public void MoveModeHandlesMoveTheBodyAndSetItsVelocityAndAcceptKeepsThem()
        {
            Bootstrap b = StartGame();
            SimpleBody body = MoveMode(b, new Vector3(540, 960));
            var move = b.Game.HeadsUpDisplay.MoveModeController;
            Assert.Same(body, move.Body);
            bool grid = b.Settings.GridEnabled;
            // The grid is shown in move mode whatever the grid setting is, and Accept brings back
            // the setting's state.
            Assert.True(b.Game.Grid.gameObject.activeSelf);

            Vector3 target = body.Position + new Vector3(3, 0, 2);
            Drag(Screen(b, move.MoveButton.transform.position), Screen(b, target));
            // The move handle drags the body to the target point within 0.05.
            Assert.True((body.Position - target).magnitude < 0.05f);

            // The handle point is 20 units along z beyond the body's surface (half its scale past
            // its centre); dropping the velocity handle there is expected to give a velocity of 2
            // along z.
            Vector3 handle = body.Position + new Vector3(0, 0, 20) + new Vector3(0, 0, body.transform.localScale.x * 0.5f);
            Drag(Screen(b, move.VelocityButton.transform.position), Screen(b, handle));
            Assert.True((body.Velocity - new Vector3(0, 0, 2)).magnitude < 0.05f);

            Vector3 position = body.Position, velocity = body.Velocity;
            b.Game.HeadsUpDisplay.MoveModeView.AcceptButton.onClick.Invoke();
            Engine.Step(70);
            Assert.Equal(GameState.EditMode, Scene.State(b));
            Assert.Equal(position, body.Position);
            Assert.Equal(velocity, body.Velocity);
            // Accepting keeps the new position and velocity, returns to edit mode and hides the
            // move controls.
            Assert.False(move.gameObject.activeSelf);
            Assert.Equal(grid, b.Game.Grid.gameObject.activeSelf);
        }

        [Fact]
        public void MoveModeCancelPutsALockedBodyBackWhereItWas()
        {
            Bootstrap b = StartGame();
            SimpleBody body = LaunchAtCentre(b);
            Press(Screen(b, body.Position), 70);
            Engine.Step(70);
            EditModeView edit = b.Game.HeadsUpDisplay.EditModeView;
            // The body is locked in edit mode before entering move mode; with the lock on, no
            // predicted path is shown.
            edit.AttributesScroller.content.GetComponentInChildren<PositionLockedSwitchContainer>().LockedButton.onClick.Invoke();
            Assert.True(body.IsPositionLocked);
            edit.MoveButton.onClick.Invoke();
            Engine.Step(70);
            var move = b.Game.HeadsUpDisplay.MoveModeController;
            Vector3 position = body.Position;
            Assert.Null(SimulationTests.PredictedPath(b.Game));
            Drag(Screen(b, move.MoveButton.transform.position), Screen(b, position + new Vector3(3, 0, 2)));
            // The drag moves the object's transform more than a unit from where it started.
            Assert.True((body.transform.position - position).magnitude > 1f);

            b.Game.HeadsUpDisplay.MoveModeView.CancelButton.onClick.Invoke();
            Engine.Step(70);
            Assert.Equal(GameState.EditMode, Scene.State(b));
            // Cancel puts both the body's position and its transform back exactly where they were.
            Assert.Equal(position, body.Position);
            Assert.Equal(position, body.transform.position);
        }

        [Fact]
        public void VelocityHandleDraggedToTheWorldOriginGivesVelocityTowardsIt()
        {
            Bootstrap b = StartGame();
            // Launching below the centre puts the body more than 2 units from the world origin, so
            // the vector towards the origin is not tiny.
            SimpleBody body = MoveMode(b, new Vector3(540, 600));
            var move = b.Game.HeadsUpDisplay.MoveModeController;
            Assert.True(body.Position.magnitude > 2f);
            Drag(Screen(b, move.VelocityButton.transform.position), Screen(b, Vector3.zero));
            // The handle's base is the point on the body's surface facing the origin, half its
            // scale in from the centre; the velocity is the vector from there to the origin times
            // VelocityScaleFactor.
            Vector3 surface = body.Position - body.Position.normalized * body.transform.localScale.x * 0.5f;
            Assert.True((body.Velocity - (Vector3.zero - surface) * MoveModeController.VelocityScaleFactor).magnitude < 0.01f);
        }

        [Fact]
        public void VelocityHandleReleasedOnTheBodyStopsItAndGiveVelocityStartsIt()
        {
            Bootstrap b = StartGame();
            SimpleBody body = MoveMode(b, new Vector3(540, 960));
            var move = b.Game.HeadsUpDisplay.MoveModeController;
            var view = b.Game.HeadsUpDisplay.MoveModeView;
            Assert.NotEqual(Vector3.zero, body.Velocity);
            Assert.False(view.GiveVelocityButton.gameObject.activeSelf);

            Drag(Screen(b, move.VelocityButton.transform.position), Screen(b, body.Position));
            // Releasing the velocity handle on the body itself sets the velocity to zero, hides
            // the handle and shows the give velocity button instead.
            Assert.Equal(Vector3.zero, body.Velocity);
            Assert.False(move.VelocityButton.gameObject.activeSelf);
            Assert.True(view.GiveVelocityButton.gameObject.activeSelf);
            Engine.Step();
            Assert.Null(SimulationTests.PredictedPath(b.Game));
            view.AcceptButton.onClick.Invoke();
            Engine.Step(70);
            b.Game.HeadsUpDisplay.EditModeView.MoveButton.onClick.Invoke();
            Engine.Step(70);
            // The handle comes back when move mode is entered again even though the velocity is
            // still zero.
            Assert.True(move.VelocityButton.gameObject.activeSelf);

            view.GiveVelocityButton.onClick.Invoke();
            // Give velocity sets a velocity along x of a quarter of the body's scale: a body of
            // scale 2 gets (0.5, 0, 0).
            Assert.Equal(new Vector3(body.transform.localScale.x / 4f, 0, 0), body.Velocity);
            Assert.True(move.VelocityButton.gameObject.activeSelf);
            Assert.False(view.GiveVelocityButton.gameObject.activeSelf);
        }

        [Fact]
        public void WheelZoomsAndTrailsFollowTheZoom()
        {
            Bootstrap b = StartGame();
            SimpleBody body = LaunchAtCentre(b);
            CameraController cc = b.Game.CameraController;
            float radius = cc.Radius;
            Input.SetScroll(new Vector2(0, 100));
            Engine.Step(60);
            // A positive scroll zooms in by more than 10 per cent and a negative one zooms out by
            // more than 10 per cent.
            Assert.True(cc.Radius < radius * 0.9f);
            // Trail width follows the camera's zoom radius at 0.005 per unit: a radius of 40 gives
            // a width of 0.2.
            Assert.Equal(cc.Radius * 0.005f, body.GetComponent<BodyTrail>().Trail.startWidth, 4);
            radius = cc.Radius;
            Input.SetScroll(new Vector2(0, -100));
            Engine.Step(60);
            Assert.True(cc.Radius > radius * 1.1f);
        }

        [Fact]
        public void CameraStaysWithinItsZoomAndTiltLimits()
        {
            Bootstrap b = StartGame();
            CameraController cc = b.Game.CameraController;
            Input.SetScroll(new Vector2(0, 5000));
            Engine.Step();
            // A very large scroll clamps the radius to its minimum on the same frame, and it stays
            // there.
            Assert.Equal(cc.MinimumRadius, cc.Radius);
            Engine.Step(60);
            Assert.Equal(cc.MinimumRadius, cc.Radius);
            // Five large negative scrolls push the radius out to its maximum.
            for (int i = 0; i < 5; i++)
            {
                Input.SetScroll(new Vector2(0, -5000));
                Engine.Step();
            }
            Engine.Step(60);
            Assert.Equal(cc.MaximumRadius, cc.Radius);
            // A middle drag from the top of the screen to the bottom tilts the camera until it
            // stops at 89 degrees.
            Drag(new Vector3(540, 1900), new Vector3(540, 0), 2);
            Engine.Step(60);
            Assert.Equal(89f, cc.ZYRotation);
        }

        [Fact]
        public void RightDragPansOrOrbitsByTheToggleAndMiddleDragOrbits()
        {
            Bootstrap b = StartGame();
            CameraController cc = b.Game.CameraController;
            float xz = cc.XZRotation, zy = cc.ZYRotation;
            // By default a right drag pans: the focus moves along negative x, stays at y 0, and
            // the camera does not turn.
            Drag(new Vector3(540, 960), new Vector3(740, 960), 1);
            Engine.Step(300);
            Assert.True(cc.Focus.x < -1f);
            Assert.Equal(0f, cc.Focus.y);
            Assert.Equal(xz, cc.XZRotation);

            // The toggle switches right drag to orbiting: the focus stays put while the camera
            // turns by more than 20 degrees.
            b.Game.HeadsUpDisplay.HeadsUpDisplayView.MoveRotateToggleButton.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Vector3 focus = cc.Focus;
            Drag(new Vector3(540, 960), new Vector3(740, 960), 1);
            Engine.Step(60);
            Assert.Equal(focus, cc.Focus);
            Assert.True(cc.XZRotation > xz + 20f);

            b.Game.HeadsUpDisplay.HeadsUpDisplayView.MoveRotateToggleButton.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            // With right drag back to panning, a middle drag still orbits, raising the tilt by
            // more than 10 degrees without moving the focus.
            Drag(new Vector3(540, 960), new Vector3(540, 860), 2);
            Engine.Step(60);
            Assert.True(cc.ZYRotation > zy + 10f);
            Assert.Equal(focus, cc.Focus);
        }

        [Fact]
        public void PinchZoomsAndTwoFingerDragPans()
        {
            Bootstrap b = StartGame();
            CameraController cc = b.Game.CameraController;
            float radius = cc.Radius;
            // The fingers start 200 pixels apart and end 600 apart, so the pinch zooms in without
            // moving the focus.
            TwoFingers(new Vector2(440, 960), new Vector2(640, 960), new Vector2(240, 960), new Vector2(840, 960));
            Engine.Step(60);
            Assert.True(cc.Radius < radius * 0.9f);
            Assert.Equal(Vector3.zero, cc.Focus);

            // Both fingers move 200 pixels to the right with their distance unchanged, so this
            // pans the focus along negative x.
            TwoFingers(new Vector2(440, 960), new Vector2(640, 960), new Vector2(640, 960), new Vector2(840, 960));
            Engine.Step(60);
            Assert.True(cc.Focus.x < -0.5f);
        }

        [Fact]
        public void CycleBodiesFollowsEachBodyInTurnFromTheLast()
        {
            Bootstrap b = StartGame();
            SimpleBody[] bodies = new SimpleBody[3];
            for (int i = 0; i < 3; i++)
            {
                Vector3 at = new Vector3(100 + 440 * i, 1900);
                bodies[i] = Launch(b, at, at);
            }
            UnityEngine.UI.Button cycle = b.Game.HeadsUpDisplay.HeadsUpDisplayView.CycleBodiesButton;
            // Cycling starts at the last body launched and goes backwards, wrapping round from the
            // first to the last again, and the camera focus ends up on each body's position.
            foreach (int i in new[] { 2, 1, 0, 2 })
            {
                cycle.onClick.Invoke();
                Engine.Step(70);
                Assert.Same(bodies[i].gameObject, b.Game.CameraController.FollowedObject);
                Assert.True((b.Game.CameraController.Focus - bodies[i].transform.position).magnitude < 1e-3f);
            }
            Assert.True(b.Game.HeadsUpDisplay.HeadsUpDisplayView.EditButton.gameObject.activeSelf);
        }

        [Fact]
        public void OneFingerGivesATapOrALongPress()
        {
            // A press and release on the same spot is one tap; the last frame has no touches at
            // all.
            Assert.Equal(new[] { GestureType.OneFingerTap },
                Gestures(OneFinger(), Fingers(TouchPhase.Began, 100), Fingers(TouchPhase.Ended, 100), Fingers(TouchPhase.Ended)));

            List<Touch[]> hold = new List<Touch[]> { Fingers(TouchPhase.Began, 100) };
            // Seventy still frames make a long press, and nothing but long presses is reported.
            for (int i = 0; i < 70; i++) hold.Add(Fingers(TouchPhase.Stationary, 100));
            hold.Add(Fingers(TouchPhase.Ended, 100));
            List<GestureType> seen = Gestures(OneFinger(), hold.ToArray());
            Assert.NotEmpty(seen);
            Assert.All(seen, g => Assert.Equal(GestureType.OneFingerLongPress, g));

            // A finger released 200 pixels from where it came down gives neither a tap nor a long
            // press.
            Assert.Empty(Gestures(OneFinger(), Fingers(TouchPhase.Began, 100), Fingers(TouchPhase.Ended, 300)));
        }

        [Fact]
        public void TwoFingersGiveAPanOrAPinch()
        {
            GestureRecognizer[] two = { new TwoFingerPanGestureRecognizer(), new TwoFingerPinchGestureRecognizer() };
            // Both fingers move the same way by 10 pixels a frame, keeping their distance, so only
            // pans are reported.
            List<GestureType> pan = Gestures(two, Fingers(TouchPhase.Began, 100, 300), Fingers(TouchPhase.Moved, 110, 310), Fingers(TouchPhase.Moved, 120, 320));
            Assert.NotEmpty(pan);
            Assert.All(pan, g => Assert.Equal(GestureType.TwoFingerPan, g));

            two = new GestureRecognizer[] { new TwoFingerPanGestureRecognizer(), new TwoFingerPinchGestureRecognizer() };
            // The fingers move apart by 10 pixels each per frame, so only pinches are reported.
            List<GestureType> pinch = Gestures(two, Fingers(TouchPhase.Began, 100, 300), Fingers(TouchPhase.Moved, 90, 310), Fingers(TouchPhase.Moved, 80, 320));
            Assert.NotEmpty(pinch);
            Assert.All(pinch, g => Assert.Equal(GestureType.TwoFingerPinch, g));
        }

        [Fact]
        public void PlacePlanetIsRecognizedWhenOneFingerTouchesDown()
        {
            GestureRecognizer[] place = { new PlacePlanetGestureRecognizer() };
            // Place planet is reported once when one finger comes down, even though it then moves
            // and lifts.
            Assert.Equal(new[] { GestureType.PlacePlanet },
                Gestures(place, Fingers(TouchPhase.Began, 100), Fingers(TouchPhase.Moved, 150), Fingers(TouchPhase.Ended, 150)));
            place = new GestureRecognizer[] { new PlacePlanetGestureRecognizer() };
            // Two fingers coming down at once give no place planet.
            Assert.Empty(Gestures(place, Fingers(TouchPhase.Began, 100, 300)));
        }
    }
}
