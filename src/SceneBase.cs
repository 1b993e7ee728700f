/*
 * Base Unity component: Awake creates a fresh SceneBaseCmd, SetInfo stores a root transform, and
 * the empty virtual hooks are left for subclasses.
 */
using UnityEngine;

public class SceneBase : MonoBehaviour
{
	protected Transform root;
	public SceneBaseCmd cmd;

	public SceneBase ()
	{
	}

	protected virtual void Awake ()
	{
		cmd = new SceneBaseCmd ();
	}

	protected virtual void Start ()
	{
	}

	protected virtual void Update ()
	{
	}

	public virtual void Destroy ()
	{
	}

	public virtual void Run (float _time)
	{
	}

	public void SetInfo (Transform _root)
	{
		root = _root;
	}

	public virtual void UpdateUi ()
	{
	}
}
