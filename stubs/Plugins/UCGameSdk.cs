// Stand-in for the UC sign-in SDK (UCGameSdk, UCPlatform): never initialised and never signed in.
public static class UCGameSdk
{
	/// <summary>
	/// The session id of the signed-in account; there is none.
	/// </summary>
	public static string getSid()
	{
		return "";
	}
}

public static class UCPlatform
{
	public static bool inited = false;

	public static void Login()
	{
	}
}
