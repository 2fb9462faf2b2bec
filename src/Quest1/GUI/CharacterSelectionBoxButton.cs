/*
 * Makes a character box animate on touch and pick its character. A press plays "Tap" at speed 3, a
 * release plays "Up" at the box's idle speed, and a completed click on an available character
 * stores CharacterID as current and opens ChapterSelectScene.
 */
using UnityEngine;
using Quest1.Level;
using Quest1.Level.CharacterManager;

namespace Quest1.GUI
{
	public class CharacterSelectionBoxButton : MonoBehaviour
	{
		public string CharacterID;

		protected Animator animator;
		protected float animationSpeed;

		// Use this for initialization
		void Start()
		{
			animator = gameObject.GetComponent<Animator>();
			// Idle speed between 0.35 and 0.68 (Random.Range with ints excludes 100), chosen once
			// per box.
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
			if (!ResourceManagerBehaviour.characterManager.IsCharacterAvailable(CharacterID))
				return;

			ResourceManagerBehaviour.characterManager.SetCurrentCharacterID(CharacterID);
			Application.LoadLevel("ChapterSelectScene");
		}
	}
}
