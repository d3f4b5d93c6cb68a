// Base of every menu screen: showing pops the view in and activates it, hiding shrinks it and deactivates it.
using UnityEngine;
using System;

namespace GenericMenus
{
	public class GM_UIView : MonoBehaviour
	{
		private const float TWEEN_TIME = 0.3f;

		private Vector3 shownScale = Vector3.one;
		/// <summary>
		/// Off for a view whose script goes on running while it is hidden (its coroutines would stop).
		/// </summary>
		[SerializeField]
		private bool deactivateOnHide = true;

		protected virtual void Awake()
		{
			shownScale = transform.localScale;
		}

		/// <summary>
		/// onShown runs once the show animation has finished.
		/// </summary>
		public virtual void Show(Action onShown = null)
		{
			Debug.Log("Screen shown: " + name);
			LeanTween.cancel(gameObject);
			gameObject.SetActive(true);
			transform.localScale = Vector3.zero;
			LeanTween.scale(gameObject, shownScale, TWEEN_TIME).setEase(LeanTweenType.easeOutBack).setOnComplete(onShown);
		}

		public virtual void Hide()
		{
			Hide(null);
		}

		/// <summary>
		/// onHidden runs once the view has shrunk and been deactivated (at once if it was not shown).
		/// </summary>
		public void Hide(Action onHidden)
		{
			LeanTween.cancel(gameObject);
			if(!gameObject.activeSelf)
			{
				if(onHidden != null) onHidden();
				return;
			}
			LeanTween.scale(gameObject, Vector3.zero, TWEEN_TIME).setOnComplete(() => {
				if(deactivateOnHide)
				{
					gameObject.SetActive(false);
					transform.localScale = shownScale;
				}
				if(onHidden != null) onHidden();
			});
		}

		/// <summary>
		/// Close button of a view opened with a back action: it acts as the back button.
		/// </summary>
		public void OnClosePressed()
		{
			GM_UIRootController.OnBackPressed();
		}
	}
}
