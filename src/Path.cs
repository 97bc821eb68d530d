/*
 * A path is built from its children. A child whose name contains "Arrow" becomes the arrow marker,
 * and every other child becomes a node in child order. Awake draws the line through the nodes,
 * moves the arrow to the first node, makes it pulse and points it at the second node. Level
 * toggles the arrow and recolours the line to show which path is current. Balls join at the first
 * node or at a given node, and receive the node list and this path's speed multiplier.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine.Unity;
public class Path : MonoBehaviour {
	List<Transform> pathNode;
	Transform arrow;
	LineRenderer line;

	public float pathSpeedMultiplier = 1;

	void Awake(){
		line = GetComponent<LineRenderer> ();
		pathNode = new List<Transform> ();
		line.startWidth = 0.05f;
		line.endWidth = 0.05f;
		for (int i = 0; i < transform.childCount; i ++) {
			Transform child = transform.GetChild (i);
			// If several children match, the last one becomes the arrow. Awake needs one arrow and
			// at least two nodes, because it reads pathNode[1].
			if (child.name.Contains ("Arrow")) {
				arrow = child;
			} else {
				pathNode.Add (child);
			}
		}
		arrow.transform.position = pathNode [0].position;
		// After reparenting, the arrow is no longer under this path's transform, yet ShowArrow
		// still toggles it through the stored reference.
		arrow.transform.parent = transform.parent;
		arrow.transform.localScale = Vector3.one;
		float rate = transform.parent.localScale.x;
		// Dividing by the parent's x scale cancels it: a parent scale of 0.5 gives local scale
		// 1.6, which is 0.8 relative to the parent's own parent.
		arrow.transform.localScale = 0.8f * Vector3.one / rate;
		// The arrow needs at least three children: child 1 draws above default order, and child 2
		// is hidden.
		arrow.transform.GetChild(1).GetComponent<SpriteRenderer>().sortingOrder = 1;
		arrow.transform.GetChild(2).gameObject.SetActive(false);

		TweenScale scale1 = arrow.transform.GetChild (1).gameObject.AddComponent<TweenScale> ();
		scale1.from = Vector3.one;
		scale1.to = Vector3.one * 1.2f;
		scale1.duration = 0.5f;
		scale1.animationCurve = AnimationCurve.EaseInOut (0, 0, 1, 1);
		// PingPong swings scale from 1 to 1.2 over 0.5 s, then back, repeatedly; the two tweens
		// start together and stay in step.
		scale1.style = UITweener.Style.PingPong;
		scale1.ResetToBeginning ();
		scale1.PlayForward ();

		TweenScale scale2 = arrow.transform.GetChild (0).gameObject.AddComponent<TweenScale> ();
		scale2.from = Vector3.one;
		scale2.to = Vector3.one * 1.2f;
		scale2.duration = 0.5f;
		scale2.animationCurve = AnimationCurve.EaseInOut (0, 0, 1, 1);
		scale2.style = UITweener.Style.PingPong;
		scale2.ResetToBeginning ();
		scale2.PlayForward ();



		LookAt2D (arrow, pathNode [1]);
		DrawLine ();


	}

	/// <summary>
	/// Rotates about the z axis toward the target: a target straight above gives Atan2(1, 0) = 90
	/// degrees.
	/// </summary>
	void LookAt2D(Transform looker,Transform target)
	{
		Vector3 diff = target.position - looker.position;

		//Get the angle in degrees
		float angle = Mathf.Atan2 (diff.y, diff.x) * Mathf.Rad2Deg;

		//Set the angle for the character's rotation
		looker.rotation = Quaternion.AngleAxis (angle, Vector3.forward);
	}

	void DrawLine()
	{
		// Node positions are copied once, so nodes moved after Awake are not reflected in the
		// line.
		line.positionCount = pathNode.Count;
		for (int i = 0; i < pathNode.Count; i ++) {
			line.SetPosition (i, pathNode [i].position);
		}
	}

	public void SetLineColor(Color c)
	{
		line.startColor = c;
		line.endColor = c;
	}

	public void AddBallToLine(Ball ball)
	{
		ball.transform.position = pathNode [0].position;
		// The ball receives the shared node list itself, so it follows the same nodes the line is
		// drawn through.
		ball.RegisterNode (pathNode);
		ball.SetBallSpeed (pathSpeedMultiplier);
	}

	public void AddBallToLine(Ball ball, Transform startTransform)
	{
		ball.transform.position = startTransform.position;
		ball.RegisterNode (pathNode);
		ball.SetBallSpeed (pathSpeedMultiplier);
		// Linear search for the start node; if startTransform is not among the nodes, the position
		// id is never set.
		for (int i = 0; i < pathNode.Count; i++) {
			if (pathNode [i] == startTransform) {
				ball.SetPositionID (i);
				break;
			}
		}
	}

	public void ShowArrow(bool flag)
	{
		// Acts on the detached arrow object, so hiding the path object itself would not hide the
		// arrow.
		arrow.gameObject.SetActive (flag);
	}
}
