namespace AlviRel.Nuget.Galvovo.Properties
{
    /// <summary>
    /// Strongly typed access to Resources.resx, in the form the designer generates.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("AlviRel.Nuget.Galvovo.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static global::System.Drawing.Bitmap alvirel_banner_362x60
        {
            get
            {
                object obj = ResourceManager.GetObject("alvirel_banner_362x60", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
    }
}
