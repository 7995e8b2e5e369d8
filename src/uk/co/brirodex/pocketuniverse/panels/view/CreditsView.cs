/*
 * Wires the credits panel: the close button pops the screen manager, and the other three buttons
 * each open an external web page through Application.OpenURL.
 */
using UnityEngine;
using UnityEngine.UI;


namespace uk.co.brirodex.pocketuniverse.panels.view {
	
	public class CreditsView : MonoBehaviour {

		public Button WebsiteButton;
		public Button FacebookButton;
		public Button TwitterButton;
		public Button CloseButton;

		void Awake () {
			CloseButton.onClick.AddListener(()=>{
				Bootstrap.GetInstance().Panels.ScreenManager.Back();
			});

			WebsiteButton.onClick.AddListener(()=>{
				Application.OpenURL("http://www.gamestudio.example");
			});


			FacebookButton.onClick.AddListener(()=>{
				Application.OpenURL("http://www.facebook.com/gamestudio");
			});

			TwitterButton.onClick.AddListener(()=>{
				Application.OpenURL("http://www.twitter.com/gamestudio_");
			});
		}
	}
}
