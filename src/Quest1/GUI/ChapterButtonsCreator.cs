/*
 * Builds the chapter picker: one button per chapter from the chapter manager, except the day-level
 * chapter, in a horizontal row. Each button gets a ring of coin markers and either its chapter
 * number or its cost digits. CurrentChapter drives the scroll target that Update eases toward, the
 * two-layer background cross-fade, and which of the prev/next buttons can be pressed. Swipes and
 * the public NextChapter/PrevChapter change it. Start subscribes to the swipe event and OnDestroy
 * unsubscribes, and saved flags can advance the picker by one chapter on entry.
 */
using UnityEngine;
using System.Collections.Generic;
using Quest1.Level.ChapterManager;
using Quest1.Level;
using UnityEngine.UI;

namespace Quest1.GUI
{
	public class ChapterButtonsCreator : MonoBehaviour
	{
		public GameObject ChapterPrefab;
		public GameObject CoinPrefab, CoinAbsencePrefab;
		public GameObject DigitPrefab;
		public Mesh[] DigitMeshs;
		/// <summary>
		/// coef scales the whole row; width is the local spacing between chapter buttons.
		/// </summary>
		public float coef = 0.7f, width = 0.9f, coefStar = 0.7f;
		public GameObject Background;
		public Material SphereNotAvailableMaterial;
		public GameObject PrevBtn, NextBtn;

		/// <summary>
		/// Index into the full GetAllChaptersData list, including the skipped day chapter, not a
		/// chapter ID.
		/// </summary>
		public int CurrentChapter;
		protected Vector3 initPosition;
		protected SpriteRenderer backBottom, backTop;
		protected bool needTransision;

		// Use this for initialization
		void Start()
		{
			var allChaptersData = ResourceManagerBehaviour.chapterManager.GetAllChaptersData();
			transform.localScale = new Vector3(coef, coef, coef);


			var count = allChaptersData.Count;
			if (count != 0)
			{

				for (int i = 0; i < count; i++)
				{
					// No button is made for the day chapter, but i still advances, so its slot in
					// the row stays empty.
					if(allChaptersData[i].Id.Equals(LevelManager.DayLevelChapterPrefix))
						continue;
					
					var obj = Instantiate(ChapterPrefab);
					if (allChaptersData[i].Id.Equals(ResourceManagerBehaviour.chapterManager.GetCurrentChapterID()))
						CurrentChapter = i;
					if (obj != null)
					{
						
						obj.transform.parent = transform;
						
						// Example: i = 3 with width 0.9 puts the button at local x 2.7, before the
						// root's coef scale.
						obj.transform.localPosition = new Vector3(i*width, -0.15f,-0.5f);
						obj.transform.localScale = new Vector3(1, 1, 1);

						AddStars(obj, allChaptersData[i]);

						UpdateByAvaliable(obj, allChaptersData[i]);

						var chapterButton = obj.GetComponent<ChapterSelectionBoxButton>();
						if (chapterButton != null)
							chapterButton.ChapterID = allChaptersData[i].Id;
					}
				}
			}

			initPosition = transform.localPosition;
			// Children are scaled by coef, so the offset is scaled too: CurrentChapter 2, width
			// 0.9, coef 0.7 shifts the row left by 1.26.
			transform.localPosition = initPosition - new Vector3(CurrentChapter * width*coef, 0, 0);

			CommonEvents.GameSwipe += HandleGameSwipe;

			// Background must have children named "1" (bottom layer) and "2" (top layer that fades
			// out).
			backBottom = Background.transform.FindChild("1").gameObject.GetComponent<SpriteRenderer>();
			backTop = Background.transform.FindChild("2").gameObject.GetComponent<SpriteRenderer>();
			
			UpdateBackgroundByChapter(backBottom, allChaptersData[CurrentChapter]);
			UpdateBackgroundByChapter(backTop, allChaptersData[CurrentChapter]);


			UpdateChapterListButtons();

			// Either saved flag moves the picker one chapter past the current one. Both flags are
			// cleared below so this happens only on the first entry after they are set.
			var twoChaptersOpened = PlayerPrefs.HasKey("ShowNextChapter") ? PlayerPrefs.GetInt("ShowNextChapter") == 1 : false;
			var newDayChapterOpened = PlayerPrefs.HasKey("NewChapterAvailable") ? PlayerPrefs.GetInt("NewChapterAvailable") == 1 : false;
			if (twoChaptersOpened || newDayChapterOpened)
				NextChapter();

			PlayerPrefs.SetInt("NewChapterAvailable", 0);
			PlayerPrefs.SetInt("ShowNextChapter", 0);
			PlayerPrefs.Save();
		}
		
		void UpdateBackgroundByChapter(SpriteRenderer s, ChapterData chapterData)
		{
			if(s != null)
				s.sprite = Resources.Load<Sprite>(chapterData.GetValue<string>("background", null));
		}

		/// <summary>
		/// Places CoinsCount coin markers evenly around the chapter's sphere. The first
		/// CoinsUserMaxCount are filled coins and the rest are empty ones. For 8 coins: angle 45°,
		/// scale 0.7 / 2 = 0.35. A zero count adds nothing and avoids dividing by zero.
		/// </summary>
		void AddStars(GameObject obj, ChapterData chapterData)
		{
			var target = obj.transform.FindChild("Sphere");
			var pos = new Vector3(0,0,0);
			if (target != null) pos = target.position;

			long coinsUserMaxCount = chapterData.CoinsUserMaxCount;
			long coinsCount = chapterData.CoinsCount;

			if (coinsCount != 0)
			{
				float angle = 360f / coinsCount;
				float coinCoef = coef / ((float)coinsCount / 4);

				for (int i = 0; i < coinsCount; i++)
				{
					if (coinsUserMaxCount > i)
						obj = Instantiate(CoinPrefab);
					else
						obj = Instantiate(CoinAbsencePrefab);
					if (obj != null)
					{
						obj.transform.parent = target.transform;
						obj.transform.localScale = new Vector3(coinCoef, coinCoef, coinCoef);
						obj.transform.localPosition = new Vector3(0, 0, -0.5f);
						// Rotates each copy by i * angle about the z axis through the sphere's
						// position, which fans the copies out into a ring.
						obj.transform.RotateAround(pos, new Vector3(0,0,1), i * angle);
					}
				}

			}
		}

		/// <summary>
		/// Shows "FirstLevelObject" only for chapter "1". An available chapter shows its
		/// "Available" child with the chapter digit. A locked one gets the not-available material
		/// and its "NotAvailable" child with the cost.
		/// </summary>
		void UpdateByAvaliable(GameObject obj, ChapterData chapterData)
		{
			var target = obj.transform.FindChild("Sphere");

			var firstLevelObjectTransform = target.transform.FindChild("FirstLevelObject");
			if (firstLevelObjectTransform != null)
				firstLevelObjectTransform.gameObject.SetActive(chapterData.Id == "1");

			if (chapterData.Available)
			{
				var tmp = target.transform.FindChild("NotAvailable");
				if (tmp != null) tmp.gameObject.SetActive(false);
				tmp = target.transform.FindChild("Available");
				if (tmp != null)
				{
					tmp.gameObject.SetActive(true);
					UpdateChapterDigit(tmp.gameObject, chapterData);
				}
			} else {
				target.transform.GetComponent<MeshRenderer> ().material = SphereNotAvailableMaterial;
				var tmp = target.transform.FindChild("NotAvailable");
				if (tmp != null)
				{
					tmp.gameObject.SetActive(true);
					UpdateCost(tmp.gameObject, chapterData);
				}
				tmp = target.transform.FindChild("Available");
				if (tmp != null) tmp.gameObject.SetActive(false);
			}
		}
		/// <summary>
		/// The local coef of 0.15 hides the field here.
		/// </summary>
		void UpdateChapterDigit(GameObject obj, ChapterData chapterData)
		{
			var tmp = obj.transform.FindChild("Digit");
			if (tmp == null)
				return;
			float coef = 0.15f;
			tmp.transform.localScale = new Vector3(coef, coef, coef);
			var meshFilter = tmp.GetComponent<MeshFilter>();
			if (meshFilter != null)
			{
				var id = 0;
				// The chapter ID read as an integer picks the digit mesh. For example, "3" uses
				// DigitMeshs[3], while a non-numeric ID or one past the array clears the mesh.
				if (int.TryParse(chapterData.Id, out id) && id < DigitMeshs.Length)
					meshFilter.mesh = DigitMeshs[id];
				else
					meshFilter.mesh = null;
			}
		}
		/// <summary>
		/// Lays out one digit object per decimal character of Cost, right-aligned so the last digit
		/// sits at x 0. Above two digits they shrink to fit: cost 150 gives coef 2/3 and x
		/// positions -1.6, -0.8 and 0.
		/// </summary>
		void UpdateCost(GameObject obj, ChapterData chapterData)
		{
			var digits = chapterData.Cost.ToString().ToCharArray();
			var target = obj.transform.FindChild("Cost");
			if (target == null)
				return;

			var coef = 1f;
			if (digits.Length > 2)
				coef = 2f / digits.Length;

			for (int i = 0; i < digits.Length; i++)
			{
				var new_obj = Instantiate(DigitPrefab);
				if (new_obj != null)
				{
					new_obj.transform.parent = target.transform;
					new_obj.transform.localScale = new Vector3(coef, coef, coef);
					new_obj.transform.localPosition = new Vector3((i - digits.Length+1)*coef*1.2f, 0, 0);
					var meshFilter = new_obj.GetComponent<MeshFilter>();
					if (meshFilter != null)
					{
						var id = 0;
						// A character that isn't a digit leaves the prefab's own mesh in place.
						if (int.TryParse($"{digits[i]}", out id))
						{
							if (id < DigitMeshs.Length)
								meshFilter.mesh = DigitMeshs[id];
						}
					}
				}
			}
		}

		void OnDestroy()
		{
			CommonEvents.GameSwipe -= HandleGameSwipe;
		}

		void Update()
		{

			// Each frame closes 30% of the remaining gap to the target, so a gap of 1.0 becomes
			// 0.7, then 0.49.
			if (transform.localPosition.x != initPosition.x - CurrentChapter * width * coef)
			{
				transform.localPosition -= new Vector3(0.3f*(transform.localPosition.x - (initPosition.x - CurrentChapter * width * coef)), 0, 0);

			}

			// The top layer's alpha is divided by 1.05 each frame, which takes about 95 frames
			// from 1 to below 0.01. SwapBackground then copies the new bottom sprite to the top
			// layer.
			if (needTransision)
			{
				if (backTop.color.a < 0.01)
				{
					SwapBackground();					
				}
				else {
					backTop.color = new Color(backTop.color.r, backTop.color.g, backTop.color.b, backTop.color.a / 1.05f);
				}
			}
		}

		/// <summary>
		/// Time of the last handled swipe, used to ignore swipes that come within 0.3 s of it.
		/// </summary>
		float prevSwipeHandle;
		void HandleGameSwipe(CommonEvents.SwipeType swipe)
		{
			if (Time.timeSinceLevelLoad - prevSwipeHandle > 0.3f)
			{
				if (swipe == CommonEvents.SwipeType.Right)
					PrevChapter();
				else if (swipe == CommonEvents.SwipeType.Left)
					NextChapter();

				prevSwipeHandle = Time.timeSinceLevelLoad;
			}
		}

		/// <summary>
		/// Ends any running fade at once: the top layer takes the bottom sprite at full opacity, so
		/// the next fade starts from the image now on screen.
		/// </summary>
		protected void SwapBackground()
		{
			backTop.sprite = backBottom.sprite;
			needTransision = false;
			backTop.color = new Color(backTop.color.r, backTop.color.g, backTop.color.b, 1);
		}

		public void NextChapter()
		{
			
			List<ChapterData> allChaptersData = ResourceManagerBehaviour.chapterManager.GetAllChaptersData();
			// The same Count - 2 bound is used for the Next button's interactable state.
			if (CurrentChapter < allChaptersData.Count - 2)
			{
				CurrentChapter++;
				// Order matters: freeze the visible image on top, load the new chapter into the
				// bottom layer, then let Update fade the top away.
				SwapBackground();
				UpdateBackgroundByChapter(backBottom, allChaptersData[CurrentChapter]);
				needTransision = true;
				UpdateChapterListButtons();
			}
		}

		public void PrevChapter()
		{
			List<ChapterData> allChaptersData = ResourceManagerBehaviour.chapterManager.GetAllChaptersData();
			if (CurrentChapter >= 1)
			{
				CurrentChapter--;
				SwapBackground();
				UpdateBackgroundByChapter(backBottom, allChaptersData[CurrentChapter]);
				needTransision = true;
				UpdateChapterListButtons();
			}
		}

		/// <summary>
		/// Prev can be pressed for CurrentChapter &gt; 0, and Next for CurrentChapter &lt; Count -
		/// 2. These are the same bounds PrevChapter and NextChapter check.
		/// </summary>
		protected void UpdateChapterListButtons()
		{
			List<ChapterData> allChaptersData = ResourceManagerBehaviour.chapterManager.GetAllChaptersData();
			var btn = PrevBtn.GetComponent<Button>();

			if (btn)
				btn.interactable = CurrentChapter > 0;

			btn = NextBtn.GetComponent<Button>();

			if (btn)
				btn.interactable = CurrentChapter < allChaptersData.Count - 2;

		}
	}
}
