using UnityEngine;

public static class Utilities
{
	public static bool CheckIfInternetConnection()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
}
