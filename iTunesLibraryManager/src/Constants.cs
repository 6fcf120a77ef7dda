/*
 * Holds the static settings shared across the program. These are registry key paths built by
 * string concatenation from the Software root, the default main form size and the playlist
 * filtering modes. It also lazily creates two placeholder media types that stand for any audio and
 * any video format. The path fields depend on each other, so their declaration order matters.
 */
using System.Windows.Forms;

namespace iTunesLibraryManager
{
	/// <summary>
	/// defines constants used for the configuration 
	/// </summary>
	public class Constants
	{
		public static string ROOT = @"Software";
		public static string COMPANY_NAME = "GaldaRel";
		/// <summary>
		/// Key paths under the Software root, e.g. "Software\GaldaRel\&lt;product&gt;\MediaTypes".
		/// </summary>
		public static string COMPANY_ROOT = ROOT + @"\" + COMPANY_NAME;
		/// <summary>
		/// Application.ProductName is read once, when the class is first used, so the product key
		/// follows the assembly's product name.
		/// </summary>
		public static string APPLICATION_NAME = Application.ProductName;
		/// <summary>
		/// Static initializers run in declaration order, so moving this above APPLICATION_NAME
		/// would concatenate a null name and leave a path ending in a backslash.
		/// </summary>
		public static string APPLICATION_ROOT = COMPANY_ROOT + @"\" + APPLICATION_NAME;
		public static string REGISTRY_LIBRARY_TRANSFORM_CONFIGS = APPLICATION_ROOT + @"\LibraryTransformConfigs";		
		public static string REGISTRY_MEDIA_TYPES = APPLICATION_ROOT + @"\MediaTypes";

		public static string NEW_LIBRARY_TRANSFORM_CONFIGURATION_DESCRIPTION = "New Configuration";

		public static int MEDIA_TYPE_LINE = -1;
		/// <summary>
		/// These ids are stored on the placeholder media types as strings, as "1000" and "1001".
		/// </summary>
		public static int ANY_AUDIO_FORMAT_ID = 1000;
		public static int ANY_VIDEO_FORMAT_ID = 1001;
		public static MediaType anyAudioFormatMediaType = null;
		public static MediaType anyVideoFormatMediaType = null;

		/// <summary>
		/// The instance is created on the first call and the same one is returned afterwards; its
		/// null Extension means it is tied to no single file extension.
		/// </summary>
		public static MediaType getAnyAudioFormatMediaType()
		{
			if(Constants.anyAudioFormatMediaType == null)
			{
				Constants.anyAudioFormatMediaType = new MediaType();
				Constants.anyAudioFormatMediaType.id = Constants.ANY_AUDIO_FORMAT_ID.ToString();
				Constants.anyAudioFormatMediaType.Category = "Audio";
				Constants.anyAudioFormatMediaType.Description = "Any Audio Format";
				Constants.anyAudioFormatMediaType.Extension = null;
			}
			return Constants.anyAudioFormatMediaType;
		}

		public static MediaType getAnyVideoFormatMediaType()
		{
			if(Constants.anyVideoFormatMediaType == null)
			{
				Constants.anyVideoFormatMediaType = new MediaType();
				Constants.anyVideoFormatMediaType.id = Constants.ANY_VIDEO_FORMAT_ID.ToString();
				Constants.anyVideoFormatMediaType.Category = "Video";
				Constants.anyVideoFormatMediaType.Description = "Any Video Format";
				Constants.anyVideoFormatMediaType.Extension = null;
			}
			return Constants.anyVideoFormatMediaType;
		}	

		public static int MAIN_FORM_DEFAULT_WIDTH = 800;
		public static int MAIN_FORM_DEFAULT_HEIGHT = 580;

		public enum PlaylistFilteringMode
		{
			INCLUDE_ALL,
			CHOOSE_PLAYLISTS,
			EXCLUDE_ALL
		}
	}
}
