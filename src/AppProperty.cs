namespace AppProperty
{
	public static class Define
	{
		// The ad ids in the code are still placeholders, so ads run in test mode.
		public static bool adTestMode = true;
	}
}
