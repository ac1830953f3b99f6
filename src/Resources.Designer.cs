namespace LANNOLOR.Amelia.Tools.BoundaryNavigator
{
    using System.Globalization;
    using System.Resources;

    /// <summary>The module's strings, read from Resources.resx.</summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("LANNOLOR.Amelia.Tools.BoundaryNavigator.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        /// <summary>The navigator window's title.</summary>
        internal static string BoundaryNavigatorDlgCap => ResourceManager.GetString("BoundaryNavigatorDlgCap", Culture);

        /// <summary>The header row of water-quality components whose boundary is missing.</summary>
        internal static string OrphanWqComponentBndHeader => ResourceManager.GetString("OrphanWqComponentBndHeader", Culture);

        internal static string colbndCaptionType => ResourceManager.GetString("colbndCaptionType", Culture);

        internal static string colbndCaptionMuid => ResourceManager.GetString("colbndCaptionMuid", Culture);

        internal static string colbndCaptionDesc => ResourceManager.GetString("colbndCaptionDesc", Culture);

        internal static string colBndCaptionApply => ResourceManager.GetString("colBndCaptionApply", Culture);
    }
}
