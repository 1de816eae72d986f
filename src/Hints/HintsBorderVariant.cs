/*
 * Drives one hint border panel that HintsManager opens, closes and fills. It shows the icon for a
 * hint type at the left or right anchor. Its two buttons set the skipPart and skipAll flags, which
 * HintsManager polls. Opening turns the touch blocker on and closing turns it off, and Start
 * closes the panel at once. While the panel is open, closing a menu makes a call to the dimm
 * manager.
 */
using UnityEngine;
using System.Collections.Generic;
using ParkingGame;

namespace Hints
{
	public class HintsBorderVariant : MonoBehaviour
	{
		public GameObjectAnimation border;
		public exSpriteFont borderText;
		public int maxNumberOfLeters;
		public Button buttonSkip;
		public Button buttonSkipAll;
		[HideInInspector]
		public bool skipPart;
		[HideInInspector]
		public bool skipAll;
		public bool useDimmer;
		public DimmLayer dimmer;
		public Transform left;
		public Transform right;
		public Collider touchBlocker;

		public List<HintIcon> icons = new List<HintIcon>();

		private bool isBorderOpened;

		private void Start()
		{
			MenuManager.Instance.MenuClose +=HandleMenuClose;
			
			// Starts closed without animation, so isBorderOpened is false before any hint opens
			// it.
			CloseBorder(true);
			if (buttonSkip != null)
			{
				buttonSkip.ButtonUp += HandleSkip;
			}

			if (buttonSkipAll != null)
			{
				// Both buttons share HandleSkip, which tells them apart by reference.
				buttonSkipAll.ButtonUp += HandleSkip;
			}
		}

		private void OnDestroy()
		{
			if (MenuManager.Instance != null)
			{
				MenuManager.Instance.MenuClose -= HandleMenuClose;
			}

			if (buttonSkip != null)
			{
				buttonSkip.ButtonUp -= HandleSkip;
			}

			if (buttonSkipAll != null)
			{
				buttonSkipAll.ButtonUp -= HandleSkip;
			}
		}
		void HandleMenuClose (MenuWindow window)
		{
			if (useDimmer && isBorderOpened == true)
			{
				DimmManager.Instance.EnableDimm(false, dimmer);
			}
		}
		void HandleSkip (Button button)
		{
			if (button == buttonSkip)
			{
				// The flags are only raised here; HintsManager clears them when a sequence starts
				// or a level loads.
				skipPart = true;
			}
			if (button == buttonSkipAll)
			{
				skipAll = true;
			}
		}
		public void OpenBorder (bool immediate = false)
		{
			if (useDimmer)
			{
				DimmManager.Instance.EnableDimm(false, dimmer);
			}

			if (touchBlocker != null)
			{
				touchBlocker.enabled = true;
			}

			// An immediate open plays in reverse and stops at once, while an immediate close plays
			// forward and stops, the mirror of the animated calls.
			if (immediate)
			{
				border.PlayReverse();
				border.Stop();
			}
			else
			{
				border.Play();
			}

			isBorderOpened = true;
		}

		public void CloseBorder(bool immediate = false)
		{
			if (useDimmer)
			{
				DimmManager.Instance.DisableDimm(false, dimmer);
			}

			if (touchBlocker != null)
			{
				touchBlocker.enabled = false;
			}
			if (immediate)
			{
				border.Play();
				border.Stop();
			}
			else
			{
				border.PlayReverse();
			}
			isBorderOpened = false;
		}

		/// <summary>
		/// Every icon of the matching type is shown at the side's anchor, and all others are
		/// hidden; with no match, all icons are hidden.
		/// </summary>
		public void SelectIcon(LevelHint.HintType type, LevelHint.Side side)
		{
			for (int i = 0; i < icons.Count; i++)
			{
				if (icons[i].hintType == type)
				{
					icons[i].icon.SetActive(true);
					icons[i].icon.transform.position = GetPosition(side);
				}
				else
				{
					icons[i].icon.SetActive(false);
				}
			}
		}

		private Vector3 GetPosition(LevelHint.Side side)
		{
			// The panel's own position is the fallback when an anchor is missing or the side is
			// unknown.
			if (left == null || right == null)
			{
				Debug.LogWarning("Cannot determin side position");
				return transform.position;
			}

			switch (side)
			{
				case LevelHint.Side.Left:
					return left.position;

				case LevelHint.Side.Right:
					return right.position;

				default:
					Debug.LogWarning("No known side position");
					return transform.position;
			}

		}

		[System.Serializable]
		public class HintIcon
		{
			public LevelHint.HintType hintType;
			public GameObject icon;
		}
	}
}
