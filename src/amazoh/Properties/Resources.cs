/*
 * Holds one shared ResourceManager for this assembly's resources, created once when the class is
 * first used.
 */
namespace amazoh.Properties
{
    /// <summary>
    /// リソース（トレイアイコン amazoh16, play16）
    /// </summary>
    internal class Resources
    {
        internal static readonly System.Resources.ResourceManager ResourceManager =
            new System.Resources.ResourceManager("amazoh.Properties.Resources", typeof(Resources).Assembly);
    }
}
