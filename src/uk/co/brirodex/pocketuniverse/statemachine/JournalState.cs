/*
 * Switches the game into a journal view. Physics time is paused, every billboard in the universe
 * is turned to face the journal's body visualizer camera, the labels and trails settings are
 * switched off, and a journal entry is made for each body not yet destroyed before the view is
 * populated. The journal panel slides in from the left while the HUD slides out to the right. Exit
 * reverses the slide and restores the billboards, the light and both settings. The saved settings
 * live in two fields, so OnStateExit relies on an earlier OnStateEnter on the same instance.
 */
using DG.Tweening;
using uk.co.brirodex.pocketuniverse.game;
using uk.co.brirodex.pocketuniverse.game.bodies;
using UnityEngine;
using uk.co.brirodex.pocketuniverse;
using uk.co.lorririo.statemachine;

namespace uk.co.brirodex.pocketuniverse.statemachine
{
    public class JournalState : State
    {
        public const float Duration = 1f;

        /// <summary>
        /// Labels and trails settings as they were on entry, written back on exit.
        /// </summary>
        private bool trailsEnabled;
        private bool namesEnabled;

        public override void OnStateEnter()
        {
            DOTween.CompleteAll(true);

            Bootstrap bootstrap = Bootstrap.GetInstance();
            var hud = bootstrap.Game.HeadsUpDisplay.HeadsUpDisplayView;
            var journalView = bootstrap.Game.HeadsUpDisplay.JournalView;
            // GetComponentsInChildren also returns a billboard on the Universe object itself and,
            // by default, skips inactive ones.
            var billboards = bootstrap.Game.Universe.GetComponentsInChildren<CameraFacingBillboard>();
            foreach (var bb in billboards)
            {
                bb.CameraToFace = journalView.BodyVisualizerCamera;
            }
            journalView.Light.gameObject.SetActive(true);

            namesEnabled = bootstrap.Settings.LabelsEnabled;
            trailsEnabled = bootstrap.Settings.TrailsEnabled;
            bootstrap.Settings.LabelsEnabled = false;
            bootstrap.Settings.TrailsEnabled = false;

            foreach (var body in Bootstrap.GetInstance().Game.Bodies)
            {
                // Bodies flagged as destroyed get no entry, and bodies without a
                // JournalEntryHandler are skipped.
                if (body.GetComponent<BodyDestructionHandler>().IsDestroyed == false)
                {
                    var journalHandler = body.GetComponent<JournalEntryHandler>();
                    if (journalHandler != null)
                    {
                        journalHandler.CreateEntry();
                    }
                }
            }

            // Populate runs after the loop, so it sees the entries just created.
            Bootstrap.GetInstance().Game.HeadsUpDisplay.JournalView.Populate();

            bootstrap.Game.Physics.SetTimePaused();

            // The offset is 2048 times the width-to-height ratio over 4:3; at 1024×768 the ratio
            // is 1, so the panel starts 2048 units to the left.
            float aspectRatio = (float)Screen.width / Screen.height / 1.3333334f;

            Sequence sequence = DOTween.Sequence().SetUpdate(true);

            var journalRect = journalView.GetComponent<RectTransform>();
            var hudRect = hud.GetComponent<RectTransform>();

            journalView.gameObject.SetActive(true);
            hud.gameObject.SetActive(true);
            journalRect.anchoredPosition = Vector2.left * 2048 * aspectRatio;
            hudRect.anchoredPosition = Vector2.zero;

            var streamInTween = journalRect.DOAnchorPos(Vector2.zero, Duration).SetUpdate(true);
            var streamOutTween = hudRect.DOAnchorPos(Vector2.right * 2048 * aspectRatio, Duration).SetUpdate(true);

            sequence.Append(streamInTween);
            sequence.Join(streamOutTween);
            sequence.OnComplete(() =>
            {
                journalView.gameObject.SetActive(true);
                hud.gameObject.SetActive(false);
            
            });
            sequence.SetEase(Ease.OutQuart);
            sequence.Play();
        }

        public override void OnStateExit()
        {
            // Ends any running entry slide, callbacks included, before positions are reset for the
            // way back.
            DOTween.CompleteAll(true);

            Bootstrap bootstrap = Bootstrap.GetInstance();
            var hud = bootstrap.Game.HeadsUpDisplay.HeadsUpDisplayView;
            var journalView = bootstrap.Game.HeadsUpDisplay.JournalView;
            var billboards = bootstrap.Game.Universe.GetComponentsInChildren<CameraFacingBillboard>();
            
            foreach (var bb in billboards)
            {
                // Billboards face the main game camera again.
                bb.CameraToFace = bootstrap.Game.Camera;
            }

            journalView.Light.gameObject.SetActive(false);

            bootstrap.Settings.LabelsEnabled = namesEnabled;
            bootstrap.Settings.TrailsEnabled = trailsEnabled;

            float aspectRatio = (float)Screen.width / Screen.height / 1.3333334f;
            var ease = Ease.OutQuart;

            Sequence sequence = DOTween.Sequence().SetUpdate(true);

            var streamInRect = journalView.GetComponent<RectTransform>();
            var streamOutRect = hud.GetComponent<RectTransform>();

            hud.gameObject.SetActive(true);
            journalView.gameObject.SetActive(true);
            streamInRect.anchoredPosition = Vector2.zero;
            streamOutRect.anchoredPosition = Vector2.right * 2048 * aspectRatio;

            var streamInTween = streamInRect.DOAnchorPos(Vector2.left * 2048 * aspectRatio, Duration).SetUpdate(true);
            var streamOutTween = streamOutRect.DOAnchorPos(Vector2.zero, Duration).SetUpdate(true);

            sequence.Append(streamInTween);
            sequence.Join(streamOutTween);
            sequence.OnComplete(() =>
            {
                journalView.gameObject.SetActive(false);
                hud.gameObject.SetActive(true);

            });
            sequence.SetEase(ease);
            sequence.Play();

            // Time resumes at once, while the slide back is still playing.
            bootstrap.Game.Physics.ResumeSavedTimeSpeed();
		}
	}
}
