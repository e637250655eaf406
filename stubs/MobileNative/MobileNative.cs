// Stand-in for the native share plugin (MobileNative): prints what would be shared.

public static class MobileNative
{
	public static void ShareMessage(string a_text)
	{
		System.Console.WriteLine("MobileNative.ShareMessage: " + a_text);
	}
}
