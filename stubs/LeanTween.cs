// Stand-in for LeanTween, the tweening package: scale and canvas-alpha tweens that move their
// value to the target over the duration in scaled time, with the eases the scripts name, then run
// their onComplete.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only the five eases the scripts use are here; LeanTween's own LeanTweenType has many more
/// members.
/// </summary>
public enum LeanTweenType { linear, easeOutSine, easeInSine, easeOutBack, easeInBack }

public class LTDescr
{
	internal UnityEngine.Object target;
	internal Action<float> apply;
	internal float time, passed;
	internal LeanTweenType ease = LeanTweenType.linear;
	internal Action onComplete;

	public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
	public LTDescr setEaseInBack() { return setEase(LeanTweenType.easeInBack); }
	public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

	internal float Eased(float r)
	{
		const float c1 = 1.70158f, c3 = c1 + 1;
		switch (ease)
		{
			case LeanTweenType.easeOutSine: return (float)Math.Sin(r * Math.PI / 2);
			case LeanTweenType.easeInSine: return 1 - (float)Math.Cos(r * Math.PI / 2);
			case LeanTweenType.easeOutBack: return 1 + c3 * (r - 1) * (r - 1) * (r - 1) + c1 * (r - 1) * (r - 1);
			case LeanTweenType.easeInBack: return c3 * r * r * r - c1 * r * r;
			default: return r;
		}
	}
}

public class LeanTween : MonoBehaviour
{
	static LeanTween runner;
	readonly List<LTDescr> tweens = new List<LTDescr>();

	static LTDescr Add(UnityEngine.Object target, float time, Action<float> apply)
	{
		if (runner == null)
		{
			GameObject go = new GameObject("~LeanTween");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<LeanTween>();
		}
		LTDescr d = new LTDescr { target = target, time = time, apply = apply };
		runner.tweens.Add(d);
		return d;
	}

	public static LTDescr scale(GameObject go, Vector3 to, float time) { return scale(go.transform, to, time); }
	public static LTDescr scale(RectTransform rect, Vector3 to, float time) { return scale((Transform)rect, to, time); }
	static LTDescr scale(Transform t, Vector3 to, float time)
	{
		Vector3 from = t.localScale;
		return Add(t, time, r => t.localScale = from + (to - from) * r);
	}

	public static LTDescr alphaCanvas(CanvasGroup group, float to, float time)
	{
		float from = group.alpha;
		return Add(group, time, r => group.alpha = from + (to - from) * r);
	}

	void Update()
	{
		foreach (LTDescr d in tweens.ToArray())
		{
			if (d.target == null) { tweens.Remove(d); continue; }
			d.passed += Time.deltaTime;
			float r = d.time <= 0 ? 1 : Mathf.Clamp01(d.passed / d.time);
			d.apply(d.Eased(r));
			if (r >= 1)
			{
				tweens.Remove(d);
				if (d.onComplete != null) d.onComplete();
			}
		}
	}
}
