namespace ObsaNor.Properties
{
    internal partial class Resources
    {
        /// <summary>The program's logo, which the resources hold as vgca.</summary>
        internal static System.Drawing.Bitmap veltara
        {
            get { return vgca; }
        }
    }
}
