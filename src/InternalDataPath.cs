/*
 * Returns Unity's Application.persistentDataPath through one static method.
 */
using UnityEngine;

public class InternalDataPath
{
	public static string getInternalDataPath()
	{
		return Application.persistentDataPath;
	}
}
