/*
 * Asks IPlatform.OpenURL to open the store page of an application by its id.
 */
public class OpenAppIDParameteres : OpenURLParameters
{
	public int appId;

	public OpenAppIDParameteres(int appId)
	{
		this.appId = appId;
	}
}
