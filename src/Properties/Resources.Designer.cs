namespace TVAMS.Properties
{
    using System.Drawing;
    using System.Resources;

    /// <summary>
    /// The program's images (Properties/Resources.resx; blank placeholders).
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("TVAMS.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static Bitmap undo_32x321
        {
            get { return (Bitmap)ResourceManager.GetObject("undo_32x321"); }
        }

        internal static Bitmap redo_32x321
        {
            get { return (Bitmap)ResourceManager.GetObject("redo_32x321"); }
        }

        internal static Bitmap CLEAR_search
        {
            get { return (Bitmap)ResourceManager.GetObject("CLEAR_search"); }
        }
    }
}
