/*
 * Exposes the About-screen bitmap bmp64, creating a new ResourceManager and reading it from the
 * assembly's resources on every access.
 */
namespace AmazonProductLookup.Properties
{
	/// <summary>
	/// リソース（About画面の画像 bmp64）
	/// </summary>
	internal class Resources
	{
		internal static System.Drawing.Bitmap bmp64
		{
			get
			{
				return (System.Drawing.Bitmap)new System.Resources.ResourceManager("AmazonProductLookup.Properties.Resources", typeof(Resources).Assembly).GetObject("bmp64");
			}
		}
	}
}
