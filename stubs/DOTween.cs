// Small working replacement for DOTween (DG.Tweening): Image.DOFade with SetEase and OnComplete, run
// frame by frame from one hidden MonoBehaviour kept across scenes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	// Linear is the only ease this replacement knows.
	public enum Ease { Linear }

	public delegate void TweenCallback();

	public class Tweener
	{
		internal Image target;
		internal float from, to, duration, elapsed;
		internal TweenCallback onComplete;
	}

	public static class TweenExtensions
	{
		public static Tweener DOFade(this Image target, float endValue, float duration) =>
			TweenRunner.Add(new Tweener { target = target, from = target.color.a, to = endValue, duration = duration });

		public static T SetEase<T>(this T tween, Ease ease) where T : Tweener => tween;

		public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tweener
		{
			tween.onComplete = action;
			return tween;
		}
	}

	class TweenRunner : MonoBehaviour
	{
		static TweenRunner runner;
		readonly List<Tweener> tweens = new List<Tweener>();

		internal static Tweener Add(Tweener tween)
		{
			if (runner == null)
			{
				runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
				DontDestroyOnLoad(runner.gameObject);
			}
			runner.tweens.Add(tween);
			return tween;
		}

		void Update()
		{
			foreach (Tweener tween in tweens.ToList())
			{
				// A tween whose image is gone is dropped without its callback.
				if (!tween.target)
				{
					tweens.Remove(tween);
					continue;
				}
				tween.elapsed += Time.deltaTime;
				float done = tween.duration > 0f ? Math.Min(tween.elapsed / tween.duration, 1f) : 1f;
				Color color = tween.target.color;
				color.a = tween.from + (tween.to - tween.from) * done;
				tween.target.color = color;
				if (done >= 1f)
				{
					tweens.Remove(tween);
					tween.onComplete?.Invoke();
				}
			}
		}
	}
}
