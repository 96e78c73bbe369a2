/*
 * Forwards restart, pause and play calls to the tween of the target's DOTweenPath, which Awake
 * looks up before any of them run.
 */
using UnityEngine;
using DG.Tweening;

public class ShakeBigdowteenPath : MonoBehaviour 
{
	public Transform target;
	private DOTweenPath path;

	void Awake()
	{
		path = target.GetComponent<DOTweenPath>();
	}
	
	public void ReStart()
	{
		path.GetTween().Restart();
	}
	
	public void Pause()
	{
		path.GetTween().Pause();
	}
	
	public void Play()
	{
		path.GetTween().Play();
	}
}
