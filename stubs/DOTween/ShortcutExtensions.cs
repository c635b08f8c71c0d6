// Stand-in for DOTween (DG.Tweening): linear move and fade tweens run frame by frame
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public class DOTweenComponent : MonoBehaviour {}

	public static class ShortcutExtensions
	{
		static DOTweenComponent runner;

		/// <summary>
		/// Both shortcuts here return nothing and run linearly, unlike DOTween, whose DOMove and
		/// DOFade return a tweener and ease with OutQuad by default.
		/// </summary>
		public static void DOMove(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 from = target.position;
			Run(target, duration, k => target.position = Vector3.Lerp(from, endValue, k));
		}

		public static void DOFade(this Text target, float endValue, float duration)
		{
			float from = target.color.a;
			Run(target, duration, k => { Color c = target.color; c.a = Mathf.Lerp(from, endValue, k); target.color = c; });
		}

		static void Run(UnityEngine.Object target, float duration, Action<float> set)
		{
			if (runner == null) {
				GameObject go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<DOTweenComponent>();
			}
			runner.StartCoroutine(Tween(target, duration, set));
		}

		static IEnumerator Tween(UnityEngine.Object target, float duration, Action<float> set)
		{
			float t = 0;
			do {
				yield return null;
				if (target == null) yield break;
				t += Time.deltaTime;
				set(duration > 0 ? Mathf.Min(t / duration, 1) : 1);
			} while (t < duration);
		}
	}
}
