// Stand-in for NGUI, the UI plug-in: widgets, labels and sprites keep their state (nothing is drawn),
// grids lay out, scroll views reset, UICenterOnChild centres, tweens run in Update.
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int width = 100;
	public int height = 100;
	public Color color = Color.white;

	public float alpha {
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UIAtlas : MonoBehaviour
{
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	public UIAtlas atlas;

	// There is no art to take the size from, so the size stays.
	public void MakePixelPerfect ()
	{
	}
}

// Lays the active children out in a row, one cell apart.
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200;

	public void Reposition ()
	{
		int i = 0;
		foreach (Transform child in transform)
			if (child.gameObject.activeSelf)
				child.localPosition = new Vector3 (cellWidth * i++, 0, 0);
	}
}

public class UIScrollView : MonoBehaviour
{
	public Action onDragStarted;
	Vector3 start;

	void Awake ()
	{
		start = transform.localPosition;
	}

	public void ResetPosition ()
	{
		transform.localPosition = start;
	}
}

// Moves its own object so that the target sits at world x = 0.
public class UICenterOnChild : MonoBehaviour
{
	public Action<GameObject> onCenter;
	public Action onFinished;
	public GameObject centeredObject;

	public void CenterOn (Transform target)
	{
		Vector3 p = transform.position;
		p.x -= target.position.x;
		transform.position = p;
		centeredObject = target.gameObject;
		if (onCenter != null)
			onCenter (centeredObject);
		if (onFinished != null)
			onFinished ();
	}
}

// Runs in unscaled time, as NGUI's tweens do by default; Once stops at the end.
public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public Style style;
	public float duration = 1;
	public AnimationCurve animationCurve = new AnimationCurve ();
	float factor;

	public void ResetToBeginning ()
	{
		factor = 0;
		OnUpdate (animationCurve.Evaluate (0));
	}

	public void PlayForward ()
	{
		enabled = true;
	}

	void Update ()
	{
		factor += Time.unscaledDeltaTime / Mathf.Clamp (duration, 0.0001f, float.MaxValue);
		if (style == Style.Once && factor >= 1) {
			factor = 1;
			enabled = false;
		} else if (style == Style.Loop) {
			factor %= 1;
		} else if (style == Style.PingPong) {
			factor %= 2;
		}
		OnUpdate (animationCurve.Evaluate (factor <= 1 ? factor : 2 - factor));
	}

	protected abstract void OnUpdate (float value);
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate (float value)
	{
		transform.localScale = Vector3.Lerp (from, to, value);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate (float value)
	{
		transform.localPosition = Vector3.Lerp (from, to, value);
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1;
	public float to = 1;

	protected override void OnUpdate (float value)
	{
		UIWidget w = GetComponent<UIWidget> ();
		if (w != null)
			w.alpha = from + (to - from) * value;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate (float value)
	{
		UIWidget w = GetComponent<UIWidget> ();
		if (w != null)
			w.color = Color.Lerp (from, to, value);
	}
}

public static class NGUIDebug
{
	public static void Log (params object[] objs)
	{
		Debug.Log (string.Join (", ", objs));
	}
}
