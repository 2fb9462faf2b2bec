/*
 * Makes a chapter box react to touch and open its chapter. A press speeds the animator to 3 and
 * fires "Tap", and a release fires "Up" and restores the idle speed. A full click on an available
 * chapter makes ChapterID current and loads LevelSelectScene.
 */
using UnityEngine;
using Quest1.Level;
using Quest1.Level.ChapterManager;

namespace Quest1.GUI
{
	public class ChapterSelectionBoxButton : MonoBehaviour
	{
		public string ChapterID;

		protected Animator animator;
		protected float animationSpeed;

		// Use this for initialization
		void Start()
		{
			animator = gameObject.GetComponent<Animator>();
			// The integer Random.Range excludes 100, so idle speeds run from 0.35 to 0.68, which
			// keeps the boxes out of step.
			animationSpeed = 0.35f + Random.Range(0, 100) / 300f;
			animator.speed = animationSpeed;
		}

		void OnMouseDown()
		{
			if (animator != null)
			{
				animator.speed = 3f;
				animator.SetTrigger("Tap");
			}
		}

		void OnMouseUp()
		{
			if (animator != null)
			{
				animator.SetTrigger("Up");
			}
			animator.speed = animationSpeed;
		}

		void OnMouseUpAsButton()
		{
			if (!ResourceManagerBehaviour.chapterManager.IsChapterAvailable(ChapterID))
				return;

			ResourceManagerBehaviour.chapterManager.SetCurrentChapterID(ChapterID);
			Application.LoadLevel("LevelSelectScene");
		}
	}
}
