namespace jalriNor.Unity
{
	public static class NGUIRes
	{
		/// <summary>
		/// Shows icon, written "ATLAS.SPRITE" (e.g. "UI/all.icon_gold6"), on the sprite.
		/// </summary>
		public static void SetIcon (UISprite sprite, string icon)
		{
			sprite.spriteName = icon.Substring (icon.LastIndexOf ('.') + 1);
		}
	}
}
