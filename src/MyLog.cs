/*
 * Offers a static d method whose body is empty, so calls do nothing.
 */
using UnityEngine;
public class MyLog{

	public static void d(string tag, string info)
	{
	}
}
