// Shared menu settings: the screens, the user's cash and level as the game hands them in, and a text helper.
using System;
using System.Text;

namespace GenericMenus
{
	public class GM_UIConstants
	{
		public enum UI_Screens { MAIN, STORE, GAMEPLAY }

		/// <summary>
		/// Filled by the game's getUserLevelInfo delegate; fields, as they are passed as out arguments.
		/// </summary>
		public class UserLevelInfo
		{
			public int USER_LEVEL;
			public int USER_LEVEL_CURRENT_XP;
			public int USER_LEVEL_MAX_XP;
			public int USER_LEVEL_MIN_XP;
		}

		// Assigned by the game's root controller before the menus read them.
		public static Action<int> setUserCash;
		public static Func<int> getUserCash;
		public static Func<UserLevelInfo> getUserLevelInfo;

		/// <summary>
		/// Wraps text into lines of at most lineLength characters, breaking between words; a longer
		/// word gets a line of its own.
		/// </summary>
		public static string ResolveTextSize(string text, int lineLength)
		{
			StringBuilder result = new StringBuilder();
			int lineSize = 0;
			foreach(string word in text.Split(' '))
			{
				if(lineSize > 0 && lineSize + 1 + word.Length > lineLength)
				{
					result.Append('\n');
					lineSize = 0;
				}
				else if(lineSize > 0)
				{
					result.Append(' ');
					lineSize++;
				}
				result.Append(word);
				lineSize += word.Length;
			}
			return result.ToString();
		}
	}
}
