/*
 * Toggles pause on each click. Pausing saves Time.timeScale, sets it to 0, shows a white play
 * sprite and reveals the reload and home buttons. Resuming restores the saved scale, sprite and
 * colour. Each click broadcasts the new state through CommonEvents.OnPauseEvent.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Quest1.GUI
{
	public class GamePauseButton : MonoBehaviour
	{

		public GameObject ReloadButon;
		public GameObject HomeButon;

		public Sprite PlayButtonSprite;
		private Sprite PauseButtonSprite;
		private Color pauseColor;
		private Image image;

		private bool isPaused = false;
		private float timeScale = 1;

		// Use this for initialization
		void Start()
		{
			image = GetComponent<Image>();
			// The starting sprite and colour are captured here, so Start must run before the first
			// click.
			PauseButtonSprite = image.sprite;
			pauseColor = image.color;
		}

		public void OnClick()
		{
			isPaused = !isPaused;
			if (isPaused)
			{
				// Saving the scale, not assuming 1, lets resume return to whatever scale was
				// active before.
				timeScale = Time.timeScale;
				Time.timeScale = 0;

				image.color = Color.white;
				image.sprite = PlayButtonSprite;

				ReloadButon.SetActive(true);
				HomeButon.SetActive(true);
			}
			else {
				Time.timeScale = timeScale;

				image.color = pauseColor;
				image.sprite = PauseButtonSprite;

				ReloadButon.SetActive(false);
				HomeButon.SetActive(false);
			}

			CommonEvents.OnPauseEvent(isPaused);
		}
	}
}
