/*
 * Shows notifications and achievements one at a time from a first-in, first-out queue. Public
 * posts append to the queue, and the next entry is shown only while nothing is running. The entry
 * stays at the head of the queue while it is on screen. A DOTween sequence slides the view in,
 * holds it, and slides it out. Its completion destroys the view, drops the head and shows the next
 * entry.
 */
using UnityEngine;
using System.Collections.Generic;
using uk.co.brirodex.pocketuniverse.game.hud.view;
using uk.co.brirodex.pocketuniverse.resources;
using DG.Tweening;

namespace uk.co.brirodex.pocketuniverse.game.hud {

    public class NotificationsView : MonoBehaviour {

		[System.Serializable]
		public class NotificationInfo {
			public string Message;
			public string Title;
			public Sprite Sprite;
			public bool IsAchievement;
			public bool ShowParticleFX;
			public float Duration = 4f;
		}

		private Sequence sequence;
		private NotificationView currentNotification;
		/// <summary>
		/// The entry at index 0 is the one currently displayed, or the next one due.
		/// </summary>
		public List<NotificationInfo> queue;
		/// <summary>
		/// This is set while a view is animating, and it blocks CheckNotifications from starting
		/// another.
		/// </summary>
		private bool isRunning;

        private void Awake() {
			queue = new List<NotificationInfo>();
        }

		public void PostNotification(string message, float duration = 4f) {

			NotificationInfo info = new NotificationInfo {
				Message = message,
				IsAchievement = false,
				Duration = duration
			};

			this.queue.Add(info);

			this.CheckNotifications();

		}

		/// <summary>
		/// This builds and shows the view for a queued plain message. It is reached only through
		/// CheckNotifications.
		/// </summary>
		private void PostNotification(NotificationInfo info) {

			ResourcesContainer resources = Bootstrap.GetInstance().Resources;

			GameObject notificationPrefab = Object.Instantiate(resources.Prefabs.UIPrefabs.Notification);
			notificationPrefab.transform.SetParent(this.transform, false);

			NotificationView view = notificationPrefab.GetComponent<NotificationView>();
			view.MessageText.text = info.Message;
			this.EnterNotification(view, info.Duration);

		}

		public void PostAchievement(string title, string message, bool particles, float duration = 5f, Sprite sprite = null) {

			NotificationInfo info = new NotificationInfo {
				Title = title,
				Sprite = sprite,
				ShowParticleFX = particles,
				Message = message,
				IsAchievement = true,
				Duration = duration
			};

			this.queue.Add(info);

			this.CheckNotifications();

		}

		private void PostAchievement(NotificationInfo info) {

			ResourcesContainer resources = Bootstrap.GetInstance().Resources;

			GameObject achievementPrefab = Object.Instantiate(resources.Prefabs.UIPrefabs.Achievement);
			achievementPrefab.transform.SetParent(this.transform, false);

			AchievementView view = achievementPrefab.GetComponent<AchievementView>();
			view.MessageText.text = info.Message;
			view.TitleText.text = info.Title;

			// Without a sprite, the prefab keeps its default icon.
			if (info.Sprite != null) {
				view.Icon.sprite = info.Sprite;
			}

			this.EnterNotification(view, info.Duration);

			if (info.ShowParticleFX) {
				view.Particles.gameObject.SetActive(true);
				view.Particles.Play();
			}

		}

		public void EnterNotification(NotificationView view, float duration) {

			this.isRunning = true;

			this.currentNotification = view;
			RectTransform rectTransform = view.GetComponent<RectTransform>();
			CanvasGroup canvasGroup = view.GetComponent<CanvasGroup>();

			// The view starts 300 units below its resting place and fully transparent.
			rectTransform.anchoredPosition = new Vector2(0f, -300f);
			canvasGroup.alpha = 0f;

			// SetUpdate(true) runs these tweens on unscaled time, so they still play when the
			// game's time scale is zero.
			Tweener enterTween = rectTransform.DOAnchorPos(Vector2.zero, 0.5f).SetUpdate(true);
			Tweener fadeInTween = canvasGroup.DOFade(1f, 0.5f).SetUpdate(true);

			// The exit target is captured here as (0, -300), set just above, so the view slides
			// back down the way it came in.
			Tweener exitTween = rectTransform.DOAnchorPos(rectTransform.anchoredPosition, 0.5f).SetUpdate(true);
			Tweener fadeOutTween = canvasGroup.DOFade(0f, 0.5f).SetUpdate(true);

			enterTween.SetEase(Ease.OutExpo);
			fadeInTween.SetEase(Ease.OutCirc);

			if (this.sequence != null) {
				this.sequence.Complete(true);
			}
			this.sequence = DOTween.Sequence().SetUpdate(true);

			this.sequence.Append(enterTween);
			this.sequence.Join(fadeInTween);
			// With a duration of 4, the view is on screen for 0.5 + 4 + 0.5 = 5 seconds.
			this.sequence.AppendInterval(duration);
			this.sequence.Append(exitTween);
			this.sequence.Join(fadeOutTween);

			this.sequence.OnComplete(delegate {
				this.ClearNotifications();
			});

			this.sequence.Play();

		}

		public void ClearNotifications() {

			this.isRunning = false;

			if (this.currentNotification == null ||
				this.currentNotification.gameObject == null) {
				return;
			}

			Object.Destroy(this.currentNotification.gameObject);

			// The head entry is removed only now, so a post made during display waits behind it.
			this.queue.RemoveAt(0);
			this.CheckNotifications();

		}

		private void CheckNotifications() {

			// This returns when the queue is empty or a view is already showing, so it is safe to
			// call after every post.
			if (this.queue.Count < 1 || this.isRunning) {
				return;
			}

			NotificationInfo info = this.queue[0];
			if (info.IsAchievement) {
				this.PostAchievement(info);
			} else {
				this.PostNotification(info);
			}

		}

    }

}
