// Stand-in for the suite's resource assembly (INSITEResources.Net). Its art is not available; the
// icon and the animation (Browse.gif, two blank frames) are blank placeholders of the same kind.
using System.Drawing;

namespace Quabetro.INSITE.INSITEResources.Net.Properties
{
    public class Resources
    {
        /// <summary>
        /// The data set tree's icon: blank.
        /// </summary>
        public static Icon TREE
        {
            get { return Icon.FromHandle(new Bitmap(16, 16).GetHicon()); }
        }

        /// <summary>
        /// The server browsing animation.
        /// </summary>
        public static Image Browse
        {
            get { return Image.FromStream(typeof(Resources).Assembly.GetManifestResourceStream("Browse.gif")); }
        }
    }
}
