/// <summary>
/// SceneBase.Awake creates it; its Init and Destroy are both empty.
/// </summary>
public class SceneBaseCmd
{
	public SceneBaseCmd ()
	{
		Init ();
	}

	private void Init ()
	{
	}

	public void Destroy ()
	{
	}
}
