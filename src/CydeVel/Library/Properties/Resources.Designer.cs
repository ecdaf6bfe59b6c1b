namespace CydeVel.Library.Properties
{
    /// <summary>
    /// A strongly-typed resource class for Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("CydeVel.Library.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        /// <summary>
        /// The PNG drawn over each page of an unregistered copy's PDF Focus input.
        /// </summary>
        internal static byte[] watermark
        {
            get { return (byte[])ResourceManager.GetObject("watermark"); }
        }
    }
}
